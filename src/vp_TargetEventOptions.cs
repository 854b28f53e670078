/////////////////////////////////////////////////////////////////////////////////
//
//	vp_TargetEvent.cs
//
//	description:	options for target events, such as to require a listener or
//					to also execute the event on inactive objects
//
/////////////////////////////////////////////////////////////////////////////////


public enum vp_TargetEventOptions
{
	DontRequireReceiver = 1,	// if no object is listening, don't log a helpful message
	RequireReceiver = 2,		// if no object is listening, log a helpful message
	IncludeInactive = 4,		// search for first and last (but not Sender and Component/s) on inactive as well as active targets
}
