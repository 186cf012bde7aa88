/*
 * Base popup: scales its Images child in, shows table text entry id, and binds Enter to Close.
 * Close removes it from the BackBtn stack and scales it out.
 */
using UnityEngine;
public class IPopupBasic : MonoBehaviour
{
    public void Init(int id)
    {
        UIEffect.getInstance.OpenScaling(transform.Find("Images").gameObject, null);
       

        transform.GetComponentInChildren<UILabel>().text = Table_UI.getInstance.Text(id);
        
        UIButton tip_Enter = transform.Find("Images/Enter").GetComponent<UIButton>();
        string[] param = new string[] { "Close" };
        tip_Enter.onClick = Utillity.getEvent(this, param);
       
    }

    /// <summary>
    /// Callers reach this only through a reference typed as IPopupBasic; subclasses may declare
    /// their own Close.
    /// </summary>
    public virtual void Close()
    {
        BackBtn.getinstance.CloseUI(this.gameObject);
        UIEffect.getInstance.CloseScaling(transform.Find("Images").gameObject, gameObject);
    }
}
