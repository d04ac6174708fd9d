/*
 * Serializable base record for an in-app purchase, holding its product type, purchase key, text
 * key and a price plus price label that are hidden from the inspector, with the label defaulting
 * to "?".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZendaRa
{
    /// <summary>
    /// IAP商品基本產品型態
    /// </summary>
    [System.Serializable]
    public class IapProduct
    {
        public IapProductType productType;
        public string iapKey;
        public string txtKey; // 使用的字表txtKey請插在GlobalVariable的txtPkgNames陣列中作為有效字表，因使用增量字表

        [HideInInspector]
        public int price;

        [HideInInspector]
        public string priceTag = "?"; // globalValue警告游戏开发者来指定price tag
    }
}
