using UnityEngine;
/// <summary>
/// 购买成功委托
/// </summary>
/// <param name="skuId">skuId</param>
public delegate void OnPurcasePackageSuccess(string skuId);
