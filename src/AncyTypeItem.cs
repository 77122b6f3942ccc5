/*
 * Drives one category bar: its sprite, an optional arrow, a bar scaled to the share p, and a
 * formatted total.
 */
using UnityEngine;

public class AncyTypeItem : MonoBehaviour {
    public Transform _progress;
    public UILabel _percent;
    public Transform _arrow;
    public UISprite _pic;
    public UILabel _sum;
    public UISprite _progressSp;

    public Color _income;
    public Color _cost;

    private int _t;
    void Start() {

    }

    void Update() {

    }

    public void SetPic(int t) {
        _pic.spriteName = "t" + t;
        _t = t;
    }

    public void SetArrow(bool value) {
        TransformUtil.SetActive(_arrow, value);
    }

    public void SetProgress(float p) {
        // The bar height is 166 times the share and is capped at 166, but the label is not capped,
        // e.g. p = 0.25 gives 41.5 and "25.00%".
        float mx = Mathf.Min(166, 166 * p);
        _progress.localScale = new Vector3(1, mx, 1);
        _percent.text = (p * 100).ToString("0.00") + "%";
        _progressSp.color = _cost;
    }

    public void SetSum(float p) {
        _sum.text = "$" + GameMain.ParseMoneyStr(p);
    }
}
