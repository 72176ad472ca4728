/*
 * Moves the object in a straight line from where it stood at Start to endPosition over lifetime
 * seconds. At the same time its sprite fades from transparent white to white along alphaCurve. At
 * the end it either destroys itself or restarts. The path is fixed in Start, so endPosition and
 * lifetime set right after instantiation still take effect.
 */
using UnityEngine;

public class HeroFluxArrowController : MonoBehaviour
{
    public bool useUnscaledTime = true;
    public float lifetime = 1.0f;
    public Vector3 endPosition = Vector3.zero;
    public AnimationCurve alphaCurve = new AnimationCurve();
    public bool destroyOnEnd = true;
    public bool repeatOnEnd = false;

    private Vector3 mStartPosition = Vector3.zero;
    private Vector3 mMovementVector = Vector3.zero;
    private float mInterpolant;
    private BriteviaSprite mSprite;

    void Start()
    {
        mStartPosition = gameObject.transform.position;
        mMovementVector = endPosition - mStartPosition;

        mSprite = GetComponent<BriteviaSprite>();
    }

    void Update()
    {
        // While the hero is paused, one-shot arrows freeze, but repeating arrows keep cycling.
        if (CombatManager.Get().hero.IsPaused() && !repeatOnEnd)
            return;

        float delta = Time.deltaTime;
        // Dividing by timeScale turns scaled time back into real time; at timeScale 0.5, a halved
        // deltaTime is doubled back.
        if( useUnscaledTime )
            delta /= Time.timeScale;

        // Clamped to 1 so the last frame lands exactly on endPosition; with lifetime 1 at 60 fps
        // it takes about 60 frames.
        mInterpolant = Mathf.Min(1.0f, mInterpolant + (delta / lifetime));

        gameObject.transform.position = mStartPosition + mInterpolant * mMovementVector;
        mSprite.SetRendererColor(Color.Lerp(new Color(1, 1, 1, 0), Color.white, alphaCurve.Evaluate(mInterpolant)));

        if (mInterpolant >= 1.0f)
        {
            // destroyOnEnd wins over repeatOnEnd; with both false, the arrow stays at its end
            // point.
            if (destroyOnEnd) 
            {
                Destroy(gameObject);
            } 
            else if (repeatOnEnd)
            {
                mInterpolant = 0;
            }
        }
        
    }
}
