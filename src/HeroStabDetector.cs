/*
 * Acts as a tap target that tracks a bone and reports taps. Start registers it with the hero's
 * input. Each Update moves it onto the followed object, then raycasts every active touch against
 * its own collider. A hit calls OnStabIsHit, which notifies the hero input and destroys the
 * target, unless combat is paused or a required action lockout is active.
 */
using UnityEngine;

public class HeroStabDetector : MonoBehaviour
{
    public GameObject objectToFollow;
    public bool requireActionLockout = false;
    void Awake()
    {
    }

    void Start()
    {
        if (CombatManager.Get() != null && CombatManager.Get().hero != null)
        {
            CombatManager.Get().hero.heroInput.RegisterStabDetector(this);
        }
    }

    void Update()
    {
        if (objectToFollow != null)
        {
            // Subtracting the camera's forward vector places the target one unit nearer the camera
            // than the bone.
            transform.position = objectToFollow.transform.position - Camera.main.transform.forward;
        }

        updateHitDetection();
    }

    void updateHitDetection()
    {
        // if any of the touches has hit us, then hit
        if (Input.touchCount > 0)
            foreach (Touch touch in Input.touches)
                if (touch.phase != TouchPhase.Canceled && didClickHitThis(touch.position))
                {
                    // Returns after the first hit, so OnStabIsHit runs at most once per frame.
                    OnStabIsHit();
                    return;
                }

    }

    bool didClickHitThis(Vector3 clickPosition)
    {
        // Raycast to check if a tap was on the heart
        clickPosition.z = Camera.mainCamera.nearClipPlane;
        // The ray starts at the touch's screen point on the near plane and is tested only against
        // this object's collider, up to 100 units.
        Ray ray = Camera.mainCamera.ScreenPointToRay(clickPosition);
        RaycastHit rayHit = new RaycastHit();
        return this.collider.Raycast(ray, out rayHit, 100f);
    }

    public void OnStabIsHit()
    {
        if (CombatManager.Get().IsCombatPaused()) // hitting at the end has bad timing, so disable
            return;

        // When a hit is ignored here, the detector stays alive and can be hit on a later frame.
        if (requireActionLockout && CombatManager.Get().hero != null && CombatManager.Get().hero.actionLockout)
            return;

        if (CombatManager.Get() != null)
        {
            CombatManager.Get().hero.heroInput.OnStabDetectorHit();
        }
        Destroy(gameObject);
    }
}
