/*
 * Declares nothing of its own; it only closes RPUIBase over this type.
 */
using UnityEngine;

public class RPUIGoldShopPopupBuy : RPUIBase<RPUIGoldShopPopupBuy>
{
}
