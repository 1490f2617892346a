using UnityEngine;

/// <summary>
/// Drag handler that pans the customize camera view vertically while the button is held.
/// </summary>
public class PannerUI : UIButton
{
#region Private Members
    Vector3 inputStartPos;                          // Where the start pos was on the input
    float postClickMovement;                        // How far the camera has moved during the current pan.
    Transform cameraViewTransform;                  // The camera view transform that the camera is trying to zoom into.
    Vector3 cameraStartPos;
#endregion

    void Awake() {
        Show();
    }

    // Use this for initialization
    void Start ()
    {
        raycastCamera = GameObject.FindWithTag("UICamera").GetComponent<Camera>();
        
        cameraViewTransform = Court.current.CameraView("Customize View");
        // Captured once, so every drag is offset from this original spot rather than from where
        // the last drag ended.
        cameraStartPos = cameraViewTransform.position;
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (clicking) {
            // The -0.02 factor shrinks the drag and moves the view opposite to it.
            Vector3 delta = raycastCamera.worldToCameraMatrix.MultiplyVector(Inputx.InputPosition() - inputStartPos) * -0.02f;
            // Only the y component survives, so panning is vertical only.
            delta.x = delta.z = 0;
            cameraViewTransform.position = cameraStartPos + new Vector3(delta.x, delta.y, 0);
            postClickMovement += Mathf.Abs(delta.x);
        }
    }

    public override void InputDown(RaycastHit hitDetails) {
        // A second press during a drag is ignored so the start position is not reset mid-pan.
        if (clicking) {
            return;
        }
     
        base.InputDown();
        inputStartPos = Inputx.InputPosition();
        postClickMovement = 0;
    }

    public override void InputUp(bool finished) {
        base.InputUp(finished);
    }
}
