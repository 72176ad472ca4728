/*
 * Creates and removes on-screen prompts for hero input: stab targets, swipe arrows, moving flux
 * arrows, tap-now text and a bonus-percentage label. Most prompts are tracked in currentPrompt.
 * The stab and swipe creators destroy the previous prompt first, while CreateFluxArrowPrompt and
 * ShowTapNow overwrite the reference without destroying it. The last prompted swipe direction is
 * stored and compared with the hero's current attack input, which counts as correct when it
 * matches exactly or is a clock neighbour.
 */
using UnityEngine;

public class HeroInputPrompter : MonoBehaviour
{
    /// <summary>
    /// Must be set before the swipe-check methods run, since they read its heroInput.
    /// </summary>
    [HideInInspector]
    public HeroController parentController;

    public GameObject stabIndicator;
    public GameObject riposteArrow;
    public GameObject failRiposteArrow;
    public GameObject upcomingRiposteArrow;
    public GameObject fluxArrow;
    public GameObject tapNowText;
    /// <summary>
    /// Held apart from currentPrompt, so destroying a prompt leaves the bonus label in place.
    /// </summary>
    GameObject multiplierText;

    GameObject currentPrompt;
    static Vector3 kMultiplierPos = new Vector3(315, 190, 500);
    /// <summary>
    /// Holds the COUNT sentinel until the first swipe prompt is created.
    /// </summary>
    EHeroAttackDirections swipeDirection = EHeroAttackDirections.HERO_ATTACK_DIRECTION_COUNT;

    void Update()
    {
    }

    /// <summary>
    /// The detector follows the enemy stab bone chosen by perfectBlock; this needs a CombatManager
    /// with an enemy.
    /// </summary>
    public void CreateStabInputPrompt(bool perfectBlock = false)
    {
        DestroyCurrentPrompt();

        currentPrompt = Instantiate(stabIndicator) as GameObject;
        currentPrompt.name = "StabIndicator";

        currentPrompt.AddComponent<HeroStabDetector>();
        currentPrompt.GetComponent<HeroStabDetector>().objectToFollow = CombatManager.Get().enemy.GetStabBone(perfectBlock);
    }

    /// <summary>
    /// If no scene object has this name, nothing is created and any existing prompt stays.
    /// Otherwise the other overload builds the detector, and it is then retargeted to the found
    /// bone.
    /// </summary>
    public void CreateStabInputPrompt(string stabBoneName, bool requireActionLockout = false)
    {
        var boneToFollow = GameObject.Find(stabBoneName);
        if (boneToFollow != null)
        {
            CreateStabInputPrompt();
            currentPrompt.GetComponent<HeroStabDetector>().objectToFollow = boneToFollow;
            currentPrompt.GetComponent<HeroStabDetector>().requireActionLockout = requireActionLockout;
        }
    }

    public EHeroAttackDirections GetCurrentSwipeDirection()
    {
        return swipeDirection;
    }

    public void CreateSwipeInputPrompt(EHeroAttackDirections direction)
    {

        DestroyCurrentPrompt();

        currentPrompt = Instantiate(riposteArrow) as GameObject;
        currentPrompt.name = "SwipeIndicator";

        // Each case rotates the arrow by a further 45 degrees about z and places it where the
        // matching flux arrow starts its path. A value outside the eight cases keeps the prefab's
        // transform.
        switch (direction)
        {
            case EHeroAttackDirections.Up:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-120, -180, 500);
                break;
            case EHeroAttackDirections.UpLeft:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(45, Vector3.forward);
                currentPrompt.transform.position = new Vector3(55, -180, 500);
                break;
            case EHeroAttackDirections.Left:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
                currentPrompt.transform.position = new Vector3(55, 0, 500);
                break;
            case EHeroAttackDirections.DownLeft:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(135, Vector3.forward);
                currentPrompt.transform.position = new Vector3(55, 180, 500);
                break;
            case EHeroAttackDirections.Down:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-120, 180, 500);
                break;
            case EHeroAttackDirections.DownRight:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(225, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-290, 180, 500);
                break;
            case EHeroAttackDirections.Right:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-290, 0, 500);
                break;
            case EHeroAttackDirections.UpRight:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(315, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-290, -180, 500);
                break;
        }

        // Recorded after spawning; IsCurrentSwipeDirectionCorrectForPrompt checks input against
        // this value.
        swipeDirection = direction;
    }

    /// <summary>
    /// Sets lifetime and endPosition before the controller's Start runs, so the arrow travels from
    /// the placed start to the given end. Paths span x from -290 to 55 and y from -180 to 180.
    /// </summary>
    public GameObject CreateFluxArrowPrompt(EHeroAttackDirections direction, float lifeTime)
    {
        currentPrompt = Instantiate(fluxArrow) as GameObject;
        currentPrompt.name = "SwipeIndicator";

        HeroFluxArrowController fluxArrowController = currentPrompt.GetComponent<HeroFluxArrowController>();
        fluxArrowController.lifetime = lifeTime;

        switch (direction)
        {
            case EHeroAttackDirections.Up:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-120, -180, 500);
                fluxArrowController.endPosition = new Vector3(-120, 180, 500);
                break;
            case EHeroAttackDirections.UpLeft:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(45, Vector3.forward);
                currentPrompt.transform.position = new Vector3(55, -180, 500);
                fluxArrowController.endPosition = new Vector3(-290, 180, 500);
                break;
            case EHeroAttackDirections.Left:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(90, Vector3.forward);
                currentPrompt.transform.position = new Vector3(55, 0, 500);
                fluxArrowController.endPosition = new Vector3(-290, 0, 500);
                break;
            case EHeroAttackDirections.DownLeft:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(135, Vector3.forward);
                currentPrompt.transform.position = new Vector3(55, 180, 500);
                fluxArrowController.endPosition = new Vector3(-290, -180, 500);
                break;
            case EHeroAttackDirections.Down:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(180, Vector3.forward);
                // The Down case uses depth 10 where every other case uses 500.
                currentPrompt.transform.position = new Vector3(-120, 180, 10);
                fluxArrowController.endPosition = new Vector3(-120, -180, 10);
                break;
            case EHeroAttackDirections.DownRight:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(225, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-290, 180, 500);
                fluxArrowController.endPosition = new Vector3(55, -180, 500);
                break;
            case EHeroAttackDirections.Right:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(270, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-290, 0, 500);
                fluxArrowController.endPosition = new Vector3(55, 0, 500);
                break;
            case EHeroAttackDirections.UpRight:
                currentPrompt.transform.rotation = Quaternion.AngleAxis(315, Vector3.forward);
                currentPrompt.transform.position = new Vector3(-290, -180, 500);
                fluxArrowController.endPosition = new Vector3(55, 180, 500);
                break;
        }

        return currentPrompt;
    }

    /// <summary>
    /// Spawns the failure arrow at the prompt's position without removing the prompt; with no
    /// prompt, it does nothing.
    /// </summary>
    public void CreateFailureEffectForCurrentPrompt()
    {
        if (currentPrompt != null)
        {
            var failArrow = Instantiate(failRiposteArrow) as GameObject;
            failArrow.transform.position = currentPrompt.transform.position;
        }
    }

    public void ShowMultiplier(float multiplyAmount)
    {
        // Removes the previous label first, so only one multiplier label exists at a time.
        HideMultiplier();

        multiplierText = new GameObject();
        var multiText = multiplierText.AddComponent<MultiplierText>();
        multiText.transform.position = kMultiplierPos;
        multiText.horizontalMovement = 0.0f;
        multiText.verticalMovement = 0.0f;
        multiText.timeToLive = 2.0f;     // we'll destroy ourselves, so this just needs to be long enough to cover

        // Converts the multiplier to a whole percent. The added 0.9 absorbs float error: 1.15f
        // gives about 14.999998, plus 0.9 is 15.9, which floors to 15 rather than 14.
        float percentBonus = Mathf.Floor((multiplyAmount - 1.0f) * 100 + .9f);

        multiText.text = "+" + (int)percentBonus + "%";
    }

    public void UpdateMultiplier()
    {
    }

    public void HideMultiplier()
    {
        Object.Destroy(multiplierText);
    }

    public void ShowTapNow()
    {
        // Overwrites currentPrompt without destroying what it held, so HideTapNow later destroys
        // whatever prompt is current at that moment.
        currentPrompt = Instantiate(tapNowText) as GameObject;
    }

    public void HideTapNow()
    {
        Destroy(currentPrompt);
        currentPrompt = null;
    }

    public bool IsCurrentSwipeDirectionCorrectForPrompt()
    {
        return IsCurrentSwipeDirectionCorrectForDirection(swipeDirection);
    }

    /// <summary>
    /// Returns true when the input's direction equals the given one or is its neighbour by
    /// EnemyMove.IsClockValueNeighbor on the enum values; no input returns false.
    /// </summary>
    public bool IsCurrentSwipeDirectionCorrectForDirection(EHeroAttackDirections direction)
    {
        HeroActionsEnum currentAction = parentController.heroInput.GetCurrentAttackInput();

        if (currentAction != HeroActionsEnum.eHA_NoInput)
        {

            if (direction == HeroStateAttack.ConvertActionToAttackDirection(currentAction))
                return true;
            else if (EnemyMove.IsClockValueNeighbor((int)direction, (int)HeroStateAttack.ConvertActionToAttackDirection(currentAction)))
                return true;
        }
        return false;

    }

    /// <summary>
    /// The null check and reset make repeated calls harmless.
    /// </summary>
    public void DestroyCurrentPrompt()
    {
        if (currentPrompt != null)
        {
            Destroy(currentPrompt);
            currentPrompt = null;
        }
    }

    public GameObject GetCurrentPrompt()
    {
        return currentPrompt;
    }
}
