using Prime31;

using UnityEngine;
using Xplorer;

public class GAAgent : MonoBehaviour
{
    private const string STORE_NAME = "GooglePlay";
    
    #region members

    /**
	 * Singleton instance.
	 */
    protected static GAAgent m_instance;

    /**
	 * Flag that can be execute or not in current platform.
	 */
    protected bool m_runnable;

    /**
	 * Agent of Google Analytics
	 */
    public GoogleAnalyticsV3 m_analytics;

    #endregion
    
    #region getters/setters

    /// <summary>
    /// Null until some GAAgent has run Awake.
    /// </summary>
    public static GAAgent Instance { 
        get { 
            return m_instance;
        }
    }

    #endregion
    
    #region unity callbacks

    void Awake()
    {
        if (m_instance == null) {
            m_instance = this;
            // The first instance is kept across scene loads; any later copy destroys itself.
            DontDestroyOnLoad(this.gameObject);

            // windows platforms can't run GA agent. frequently returns error and not possible to normal service
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                m_runnable = true;
            }
        } else {
            Destroy(this.gameObject);
        }
    }

    #endregion
    
    #region public functions

    public void setScreenName(string _name)
    {
        if (m_runnable == false) {
            return;
        }
        
        m_analytics.LogScreen(_name);
    }

    public void sendEvent(string _category, string _action, string _label, long _value)
    {
        if (m_runnable == false) {
            return;
        }

        m_analytics.LogEvent(_category, _action, _label, _value);
    }

    public void manualDisptachEvents()
    {
        if (m_runnable == false) {
            return;
        }

        m_analytics.DispatchHits();
    }

    public void sendEcommerceEvent(string _transId, string _productName, string _sku, string _cat, string _code, double _revenue, double _tax, double _shipping, double _price)
    {
        if (m_runnable == false) {
            return;
        }

        // windows platforms not support aside of android, iOS
        
        // sends a transaction request to Google Analytics. may not show in real report
        m_analytics.LogTransaction(_transId, STORE_NAME, _revenue, _tax, _shipping, _code);
        
        // item of transaction
        m_analytics.LogItem(_transId, _productName, _sku, _cat, _price, 1, _code);
    }
    
    #endregion
}
