/*
 * Keeps a sliding window of the last five attack directions. Each AddAttack appends a direction,
 * trims the window and rebuilds the list of relations between consecutive directions (same,
 * opposite or neighbour). It then passes that list to DetectCurrentCombo. The Is3HitCombo,
 * Is4HitCombo and Is5HitCombo predicates match fixed relation patterns in such a list.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroAttackList
{
    /// <summary>
    /// The way to check each move
    /// Go down list, check relationship to next
    /// Check from bottom up, determine string of relations
    /// </summary>

    List<EHeroAttackDirections> mAttackDirectionList = new List<EHeroAttackDirections>();

    enum AttackMoveRelation
    {
        eAMR_Neighbor,
        eAMR_Opposite,
        eAMR_Same,

        ATTACK_MOVE_RELATION_COUNT
    }

    /// <summary>
    /// Equal directions are Same, including diagonals. Up/Down and Left/Right pairs are Opposite.
    /// Any other second value after a cardinal first is Neighbor, so both Up then Right and Up then
    /// UpLeft give Neighbor. A first value that is not a cardinal direction falls to default and
    /// returns the COUNT sentinel.
    /// </summary>
    private AttackMoveRelation findRelationshipBetween(EHeroAttackDirections first, EHeroAttackDirections second)
    {
        if (first == second)
        {
            return AttackMoveRelation.eAMR_Same;
        }

        switch (first)
        {
            case EHeroAttackDirections.Up:
                if (second == EHeroAttackDirections.Down)
                {
                    return AttackMoveRelation.eAMR_Opposite;
                }
                break;
            case EHeroAttackDirections.Right:
                if (second == EHeroAttackDirections.Left)
                {
                    return AttackMoveRelation.eAMR_Opposite;
                }
                break;
            case EHeroAttackDirections.Down:
                if (EHeroAttackDirections.Up == second)
                {
                    return AttackMoveRelation.eAMR_Opposite;
                }
                break;
            case EHeroAttackDirections.Left:
                if (second == EHeroAttackDirections.Right)
                {
                    return AttackMoveRelation.eAMR_Opposite;
                }
                break;
            default:
                return AttackMoveRelation.ATTACK_MOVE_RELATION_COUNT;
        }
        return AttackMoveRelation.eAMR_Neighbor;
    }
    public void AddAttack(EHeroAttackDirections direction)
    {
        mAttackDirectionList.Add(direction);
        TrimComboList();

        List<AttackMoveRelation> attacks = GenerateAttackRelationshipList();
        DetectCurrentCombo(attacks);
    }

    /// <summary>
    /// Removes only one entry, which is enough because AddAttack adds one at a time; the window
    /// never exceeds five directions, so there are at most four relations.
    /// </summary>
    private void TrimComboList()
    {
        int maxSize = 5;
        if (mAttackDirectionList.Count > maxSize)
        {
            mAttackDirectionList.RemoveAt(0);
        }
    }
    private void DetectCurrentCombo(List<AttackMoveRelation> attacks)
    {
    }

    private List<AttackMoveRelation> GenerateAttackRelationshipList()
    {
        List<AttackMoveRelation> relationList = new List<AttackMoveRelation>();
        // Stops at Count - 1 so n directions give n - 1 relations; zero or one direction gives an
        // empty list.
        for (int i = 0; i < mAttackDirectionList.Count - 1; i++)
        {
            relationList.Add(findRelationshipBetween(mAttackDirectionList[i], mAttackDirectionList[i + 1]));
        }
        return relationList;
    }

    /// <summary>
    /// Matches when the last two relations are both Opposite, e.g. directions Up, Down, Up.
    /// </summary>
    bool Is3HitCombo(List<AttackMoveRelation> attacks)
    {
        if (attacks.Count < 2)
        {
            return false;
        }
        if (attacks[attacks.Count - 1] == AttackMoveRelation.eAMR_Opposite && attacks[attacks.Count - 2] == AttackMoveRelation.eAMR_Opposite)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Matches Same, Opposite, Same at the tail, e.g. Left, Left, Right, Right.
    /// </summary>
    bool Is4HitCombo(List<AttackMoveRelation> attacks)
    {
        if (attacks.Count < 3)
        {
            return false;
        }
        if (attacks[attacks.Count - 1] == AttackMoveRelation.eAMR_Same && attacks[attacks.Count - 2] == AttackMoveRelation.eAMR_Opposite && attacks[attacks.Count - 3] == AttackMoveRelation.eAMR_Same)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks from the start of the list rather than the tail; with a five-direction window this is
    /// the whole window. For example, Up, Down, Right, Left, Right gives Opposite, Neighbor,
    /// Opposite, Opposite.
    /// </summary>
    bool Is5HitCombo(List<AttackMoveRelation> attacks)
    {
        if (attacks.Count < 4)
        {
            return false;
        }
        if (attacks[0] == AttackMoveRelation.eAMR_Opposite && attacks[1] == AttackMoveRelation.eAMR_Neighbor && attacks[2] == AttackMoveRelation.eAMR_Opposite && attacks[3] == AttackMoveRelation.eAMR_Opposite)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the directions need clearing, because relations are rebuilt from them on every
    /// AddAttack.
    /// </summary>
    public void ClearComboList()
    {
        mAttackDirectionList.Clear();
    }
}
