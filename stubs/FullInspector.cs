/*
 * Stands in for Full Inspector (a Unity asset that serialises and draws components in the editor):
 * only the base behaviour and the header attribute that the scripts name. Nothing is drawn here.
 */
namespace FullInspector
{
	public class BaseBehavior : UnityEngine.MonoBehaviour
	{
		protected virtual void Awake()
		{
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Field | System.AttributeTargets.Property)]
	public class InspectorHeaderAttribute : System.Attribute
	{
		public InspectorHeaderAttribute(string header, bool spacing)
		{
		}
	}
}
