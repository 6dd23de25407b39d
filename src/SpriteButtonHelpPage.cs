using UnityEngine;

/// <summary>
/// Sends fixed messages, whatever `message` is set to, and treats pointer enter as the press.
/// </summary>
public class SpriteButtonHelpPage : SpriteButtonBasic 
{


	public override bool onMouseEnter() // return false if no need to show specific text
	{

		if(messagee != null)
		{
			messagee.SendMessage("onHelpPageDown");
		}
		return true;
	}
	
	public override void onMouseExit()
	{

		if(messagee != null)
		{
			messagee.SendMessage("onHelpPageExit");
		}
	}

	public override void onMouseUp()
	{

		if(messagee != null)
		{
			messagee.SendMessage("onHelpPageUp");
		}
	}
}
