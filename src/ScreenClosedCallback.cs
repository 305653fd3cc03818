/*
 * Run when a screen closes.
 */
public delegate void ScreenClosedCallback();
