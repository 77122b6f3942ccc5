/*
 * Fills a list row from an AccountUnit with its description, a month/day date and an amount, adds
 * a plus sign for type 5 entries, and then shows the row.
 */
using UnityEngine;

public class AncyItems : MonoBehaviour {
    public int index = 0;
    public UILabel _name;
    public UILabel _price;
    public UILabel _date;

    public AccountUnit cacheAu;

    void Start() {

    }

    void Update() {

    }

    public void Init(AccountUnit au) {
        cacheAu = au;
        _name.text = au.Dis;
        _date.text = au.MM + "/" + au.DD;
        if (au.t == 5) {
            if (CommonFunction.IsWholeNumber(au.Price)) {
                _price.text = "+$" + au.Price.ToString("N0");
            } else {
                // Non-whole amounts use the default float formatting, so the number of decimals
                // shown is not fixed.
                _price.text = "+$" + au.Price;
            }
        } else {
            if (CommonFunction.IsWholeNumber(au.Price)) {
                _price.text = "$" + au.Price.ToString("N0");
            } else {
                _price.text = "$" + au.Price;
            }
        }
        MonoBehaviourUtil.SetActive(this, true);
    }
}
