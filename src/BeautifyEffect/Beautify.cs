/*
 * Tonemapping, quality, outline and preset choices; some members carry explicit values, so their
 * stored numbers differ from their positions.
 */
using UnityEngine;

namespace BeautifyEffect
{
	public enum BEAUTIFY_TMO
	{
		Linear,
		ACES = 10
	}

	public enum BEAUTIFY_QUALITY
	{
		BestQuality,
		BestPerformance,
		Basic
	}

	public enum BEAUTIFY_OUTLINE_MODE
	{
		Depth,
		Sobel
	}

	public enum BEAUTIFY_PRESET
	{
		Soft = 10,
		Medium = 20,
		Strong = 30,
		Exaggerated = 40,
		Custom = 999
	}
}
