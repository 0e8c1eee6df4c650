using UnityEngine;

/// <summary>
/// Declares no members; all it has comes from RPUIBase over itself.
/// </summary>
public class RPUIGoldShopPopupCancel : RPUIBase<RPUIGoldShopPopupCancel>
{
}
