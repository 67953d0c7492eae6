public class WaveMove {
	// Half the view's height in world units, worked out once by the first Platform.
	public static float difference;
}
