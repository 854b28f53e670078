/////////////////////////////////////////////////////////////////////////////////
//
//	vp_RawAxisEvent.cs
//
//	description:	"Raw axis" is an event that fires when an axis is pressed (such
//					as a button on a game pad, or a mouse button). This delegate
//					covers this type of event
//
/////////////////////////////////////////////////////////////////////////////////

using UnityEngine;

public delegate float vp_RawAxisEventHandler(string id);
