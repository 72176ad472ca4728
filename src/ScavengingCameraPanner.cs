/*
 * Pans an object's rotation a few degrees around its starting orientation from touch drags, then
 * eases it back to center after input stops. Yaw and pitch offsets live in mRotation, each clamped
 * to plus or minus mRange and composed onto the orientation captured in Start by UpdateTransform.
 * Every touch frame restarts a 1.5 s countdown; when it runs out, StartReturn snapshots the
 * offsets and UpdateReturnProgress lerps them to zero over one second. Setting paused freezes both
 * input and the return.
 */
using UnityEngine;

public class ScavengingCameraPanner : MonoBehaviour {

    public enum CameraPanningAxisEnum { Pan_Horizontal = 0, Pan_Vertical, CAMERA_PANNING_AXIS_COUNT };

    private bool returning = false;
    public bool paused = false;
    private float mRange = 10f;
    /// <summary>
    /// Index 0 is yaw about up and index 1 is pitch about right, matching the CameraPanningAxisEnum
    /// order.
    /// </summary>
    private Vector3[] mAxis = new Vector3[] { Vector3.up, Vector3.right };
    private float[] mRotation = new float[2];
    private Quaternion mBaseOrient = Quaternion.identity;
    /// <summary>
    /// -1 means no countdown is pending; Moved reports true only while it is not -1.
    /// </summary>
    private float returnTimer = -1f;
    private float returnProgress = 1f;
    private float[] startingReturnValue = new float[2];
    public bool allowInput = true;
    private float fingerDownTime = -1f;

    // Use this for initialization
	void Start () {
        mBaseOrient = this.gameObject.transform.rotation;
	}
	
	// Update is called once per frame
	void Update () {
        if (!paused)
        {
            if (allowInput)
            {
                UpdateIosInput();
            }

            UpdateReturnToCenter();
        }
	}

    private void UpdateReturnToCenter()
    {
        if (!returning && returnTimer != -1)
        {
            returnTimer -= Time.deltaTime;
            if (returnTimer <= 0)
            {
                StartReturn();
            }
        }

        if (returning)
        {
            UpdateReturnProgress();
        }
    }

    private void StartReturn()
    {
        returning = true;
        returnProgress = 0;
        returnTimer = -1;
        for (int i = 0; i < 2; ++i)
        {
            startingReturnValue[i] = mRotation[i];
        }
    }

    private void UpdateReturnProgress()
    {
        returnProgress += Time.deltaTime;

        if (returnProgress >= 1)
        {
            returnProgress = 1;
            returning = false;
        }

        for (int i = 0; i < 2; ++i)
        {
            // Progress grows by deltaTime, so the return lasts one second: a yaw of 8 is 4 after
            // 0.5 s and 0 at 1 s.
            mRotation[i] = Mathf.Lerp(startingReturnValue[i], 0, returnProgress);
        }

        UpdateTransform();
    }

    private void UpdateEditorInput()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Arrow keys pan 10 degrees per second; up and left are negative.
            PanVertical(Time.deltaTime * -10.0f);
            ResetReturnTimer();
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            PanVertical(Time.deltaTime * 10.0f);
            ResetReturnTimer();
        }

        if (Input.GetKey(KeyCode.LeftArrow))
        {
            PanHorizontal(Time.deltaTime * -10.0f);
            ResetReturnTimer();
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            PanHorizontal(Time.deltaTime * 10.0f);
            ResetReturnTimer();
        }
    }

    private void UpdateIosInput()
    {
        if (Input.touchCount > 0)
        {
            // The first touched frame only starts the hold timer; drags pan only once the finger
            // has been down past Scavenge_TouchTimerThreshold.
            if (fingerDownTime == -1)
            {
                fingerDownTime = 0;
            }
            else if (fingerDownTime < CombatNumbersTable.instance.GetValue(ECombatNumber.Scavenge_TouchTimerThreshold))
            {
                fingerDownTime += Time.deltaTime;
            }
            else
            {
                // Drag deltas are divided by screen size, so dragging the same fraction of the
                // screen gives the same pan at any resolution.
                float h = CombatNumbersTable.instance.GetValue(ECombatNumber.ScavengeCameraPanner_HorizontalScalar) 
                    * Input.GetTouch(0).deltaPosition[0] / Screen.width;
                float v = CombatNumbersTable.instance.GetValue(ECombatNumber.ScavengeCameraPanner_VerticalScalar) 
                        * Input.GetTouch(0).deltaPosition[1] / Screen.height;
                PanHorizontal(h);
                PanVertical(v);
            }
            ResetReturnTimer();
        }
        else
        {
            fingerDownTime = -1;
        }
    }

    private void PanHorizontal(float degrees)
    {
        float newRotation = mRotation[(int)CameraPanningAxisEnum.Pan_Horizontal] + degrees;
        // Clamps to plus or minus mRange: with range 10, an offset of 9 plus 3 stays at 10.
        mRotation[(int)CameraPanningAxisEnum.Pan_Horizontal] = Mathf.Max(Mathf.Min(newRotation, mRange), -mRange);
        UpdateTransform();
    }

    private void PanVertical(float degrees)
    {
        float newRotation = mRotation[(int)CameraPanningAxisEnum.Pan_Vertical] + degrees;
        mRotation[(int)CameraPanningAxisEnum.Pan_Vertical] = Mathf.Max(Mathf.Min(newRotation, mRange), -mRange);
        UpdateTransform();
    }

    private void ResetReturnTimer()
    {
        // Also halts a return in progress, leaving the offsets where the lerp had reached.
        returning = false;
        returnTimer = 1.5f;
    }

    private void UpdateTransform()
    {
        Quaternion newQuat = mBaseOrient;
        
        for(int i = 0; i < (int)CameraPanningAxisEnum.CAMERA_PANNING_AXIS_COUNT; ++i)
        {
            // Each rotation turns about axes already turned by the ones before it: base, then yaw,
            // then pitch.
            newQuat *= Quaternion.AngleAxis(mRotation[i], mAxis[i]);
        }

        this.gameObject.transform.rotation = newQuat;
    }

    public bool Moved()
    {
        return (returnTimer != -1);
    }
}
