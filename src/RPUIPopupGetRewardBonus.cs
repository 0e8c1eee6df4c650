/*
 * Declares no members; it only closes RPUIBase over this type.
 */
using UnityEngine;

public class RPUIPopupGetRewardBonus : RPUIBase<RPUIPopupGetRewardBonus>
{
}
