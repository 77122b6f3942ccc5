/*
 * Fills one numbered list row from an AccountUnit, which holds one entry's date, description,
 * amount and type. Init writes the label text, writes a price with a plus sign for type 5, picks
 * the category sprite and then shows the row.
 */
using UnityEngine;
using System;

public class AccountTodayItem : MonoBehaviour {
    public bool IsActive { get { return gameObject.activeSelf; } }
    public int index = 0;
    public UILabel _name;
    public UILabel _price;
    public UISprite _type;

    public AccountUnit cacheAu;

    void Start() {

    }

    void Update() {

    }

    public void Init(AccountUnit au) {
        cacheAu = au;
        // Prefixes the row number held in index, which Init itself never changes.
        _name.text = index + "." + au.Dis;
        if (au.t == 5) {
            // Whole amounts print with no decimals and others with three, e.g. 12 gives "12" and
            // 12.5 gives "12.500".
            if (IsWholeNumber(au.Price)) {
                _price.text = "+$" + au.Price.ToString("N0");
            } else {
                _price.text = "+$" + au.Price.ToString("N3");
            }
        } else {
            if (IsWholeNumber(au.Price)) {
                _price.text = "$" + au.Price.ToString("N0");
            } else {
                _price.text = "$" + au.Price.ToString("N3");
            }
        }
        _type.spriteName = "t" + au.t;
        MonoBehaviourUtil.SetActive(this, true);
    }

    public static bool IsWholeNumber(float p) {
        // True only for whole numbers, since p % 2 is then exactly 0 or 1.
        return p % 2 == 0f || p % 2 == 1f;
    }
}

[Serializable]
public class AccountUnit {
    public int Uid;
    public int YY;
    public int MM;
    public int DD;
    public string Dis;
    public float Price;
    public int t; //2 | 3 | 4 | 5

    public long Ticks {
        get {
            return new DateTime(YY, MM, DD).Ticks;
        }
    }

    public float GetPrice() {
        if (t == 5)
            return 0;
        return Price;
    }
}
