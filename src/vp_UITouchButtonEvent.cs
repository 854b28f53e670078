/////////////////////////////////////////////////////////////////////////////////
//
//	vp_UITouchButtonEvent.cs
//
//	description:	delegates for a 'touch button' input event that is fired when
//					you press, hold or release a UI touch input button
//
/////////////////////////////////////////////////////////////////////////////////

public delegate bool vp_TouchButtonActionEventHandler(string action, bool hold = false);
public delegate void vp_TouchButtonEventBinding();
