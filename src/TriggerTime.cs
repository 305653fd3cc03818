/*
 * When a VolumeTrigger fires, as bit flags so one volume can react to several events.
 */
[System.Flags]
public enum TriggerTime
{
	OnEnter = 1,
	OnExit = 2,
	OnStay = 4
}
