/*
 * Forwards hover, exit and release to messagee as onHelpPageDown, onHelpPageExit and onHelpPageUp.
 * It ignores the message field and plays no sound.
 */
using UnityEngine;

public class ButtonHelpPage : ButtonBasic {

    public override bool onMouseEnter()
    {
        if (messagee != null)
            messagee.SendMessage("onHelpPageDown");

        return true;
    }

    public override void onMouseExit()
    {
        if (messagee != null)
            messagee.SendMessage("onHelpPageExit");
    }

    public override void onMouseUp()
    {
        if (messagee != null)
            messagee.SendMessage("onHelpPageUp");
    }
}
