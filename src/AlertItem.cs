/*
 * Shows a floating tip that removes itself. showTip stores the text and starts a coroutine. The
 * coroutine fades the label in while sliding it up, holds it, then slides and fades it out and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class AlertItem : MonoBehaviour
{
    private UILabel tipLabel;
    private string tipStr = string.Empty;

    void Awake()
    {
        tipLabel = gameObject.GetComponent<UILabel>();
    }

    public void showTip(string tips)
    {
        tipStr = tips;
        StartCoroutine("startAnim");
    }

    IEnumerator startAnim()
    {
        tipLabel.text = tipStr;
        tipLabel.alpha = 0.0f;
        tipLabel.transform.localPosition = new Vector3(0, 100.0f, -500);
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 250.0f, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 1.0f);
        // The 1.5 s wait includes the 0.3 s fade-in, so the tip is fully visible for about 1.2 s
        // and is gone about 1.8 s after showTip.
        yield return new WaitForSeconds(1.5f);
        TweenPosition.Begin(this.gameObject, 0.3f, new Vector3(0, 400.0f, -500));
        TweenAlpha.Begin(this.gameObject, 0.3f, 0.0f);
        yield return new WaitForSeconds(0.3f);
        Destroy(gameObject);
    }
}
