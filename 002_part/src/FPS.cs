/// <summary>
/// Update counts frames and, once more than mUpdateInterval real seconds have passed, stores frames
/// per elapsed second, which OnGUI draws; Start opens the first window.
/// </summary>
public class FPS {

    private double mLastInterval;
    private int mFrames = 0;
    private float mfps;
    public float mUpdateInterval;

    public FPS() {
        mUpdateInterval = 0.1f;
    }

    public void Start() {
        mLastInterval = UnityEngine.Time.realtimeSinceStartup;
        mFrames = 0;
    }
    
    public void Update()
    {
        ++mFrames;
        float timeNow = UnityEngine.Time.realtimeSinceStartup;
        if (timeNow > mLastInterval + mUpdateInterval)
        {
            // For example, 12 frames counted over 0.2 seconds gives 60.
            mfps = (float)(mFrames / (timeNow - mLastInterval));
            mFrames = 0;
            mLastInterval = timeNow;
        }
    }

    public void OnGUI() {
        UnityEngine.GUI.Label(new UnityEngine.Rect(10, 10, 100, 20), mfps.ToString());
    }
}
