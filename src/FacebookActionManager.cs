/*
 * Posts a PNG with a message to Facebook. postPicture stores the request, then either posts at
 * once when already logged in or logs in first, and onLogInDone posts only if that login
 * succeeded. Both paths end in onActionFinished, which clears the stored request and the
 * processing flag before calling the caller's callback, so that callback can start a new post.
 */
using Facebook;

/// <summary>
/// Posts a picture to Facebook, logging in first when needed, and reports the result through the
/// caller's callback.
/// </summary>
public class FacebookActionManager
{
	public delegate void onActionDone(bool _success, string _error);

	protected static FacebookActionManager m_instance;

	protected bool m_isProcessing = false;
	protected onActionDone m_callback;
	protected byte[] m_picture;
	protected string m_message;

	public static FacebookActionManager getInstance()
	{
		if(m_instance == null)
		{
			m_instance = new FacebookActionManager();
		}
		return m_instance;
	}

	//true from postPicture until its callback is called
	public bool isProcessing()
	{
		return m_isProcessing;
	}

	public void postPicture(onActionDone _callback, byte[] _png, string _message)
	{
		m_isProcessing = true;
		m_callback = _callback;
		m_picture = _png;
		m_message = _message;

		if(FB.IsLoggedIn)
		{
			FB.PostPhoto(m_picture, m_message, onActionFinished);
		}
		else
		{
			FB.LogIn(onLogInDone);
		}
	}

	protected void onLogInDone(bool _success, string _error)
	{
		if(_success)
		{
			FB.PostPhoto(m_picture, m_message, onActionFinished);
		}
		else
		{
			// A failed login is reported like a failed post, with the login's error text.
			onActionFinished(false, _error);
		}
	}

	protected void onActionFinished(bool _success, string _error)
	{
		onActionDone _callback = m_callback;
		m_callback = null;
		m_picture = null;
		m_isProcessing = false;

		if(!_success)
		{
			LogUtil.LogWarning("Facebook post failed: " + _error);
		}
		if(_callback != null)
		{
			// A null error reaches the caller as an empty string.
			_callback(_success, _error ?? string.Empty);
		}
	}
}
