/*
 * A shop item button that gets its icon, price, buy limit and disabled-layer texture from
 * ShopSystem by m_shopItemId, and sends that id on release. It also controls a buy icon, a
 * disabled layer, a remove-ads layer and an info button. The buy limit and the tutorial flag
 * decide whether the entry is dimmed and clickable. A reached limit keeps the entry dimmed, even
 * on mouse exit, and while the tutorial runs these methods do not enable it again.
 */
using UnityEngine;

public class ButtonShopEntry : ButtonBasic {

    public ShopId m_shopItemId;

    public ButtonToggle m_buyIcon;

    public GameObject m_disabledLayer;

    public GameObject m_removeAdsLayer;

    public GameObject m_infoButton;

    public TextMesh m_buyLimitTextObject;
    public TextMesh m_priceTextObject;

    protected bool m_isBuyLimitReach;

    protected override void readyBasicSpriteSetup()
    {
        base.readyBasicSpriteSetup();
    }

    public void updateShopIcon()
    {
        setTextureByName(ShopSystem.getInstance().getShopItemTextureById(m_shopItemId));
    }

    public void updateShopPrice()
    {
        if (m_priceTextObject != null)
            m_priceTextObject.text = ShopSystem.getInstance().getShopItemPriceById(m_shopItemId);
    }

    public void updateScene()
    {
        // Dims product items in any scene except the main menu, fastpace selection and in-game
        // scenes. In those three scenes nothing changes here, so an earlier dim stays.
        if (GameSystem.CurrentScene != GlobalDefination.Scene.MAIN_MENU
            && GameSystem.CurrentScene != GlobalDefination.Scene.FASTPACE_SELECTION
            && GameSystem.CurrentScene != GlobalDefination.Scene.IN_GAME
            && ShopSystem.getInstance().isShopItemProduct(m_shopItemId))
        {
            setButtonEnabledDim(false);
        }
    }

    /// <summary>
    /// Returns false and leaves the button alone when there is no limit text, because the check
    /// runs only inside that branch.
    /// </summary>
    public bool updateShopLimitBuy(bool _active)
    {
        m_isBuyLimitReach = false;
        if (m_buyLimitTextObject != null)
        {
            int limitLeft = 0;
            // limitLeft stays 0 unless ShopSystem writes it through the out parameter; the text
            // shows it as the count left.
            m_isBuyLimitReach = ShopSystem.getInstance().checkIsShopItemLimitReach(m_shopItemId, out limitLeft);

            if (m_isBuyLimitReach)
                setButtonEnabledDim(false);
            else
            {
                // Below the limit, the entry is enabled again only outside the tutorial; during
                // the tutorial any dim stays.
                if (!TutorialSystem.isTutorialRunning)
                    setButtonEnabledDim(!m_isBuyLimitReach);
            }

            m_buyLimitTextObject.gameObject.SetActive(_active);
            m_buyLimitTextObject.text = limitLeft.ToString();
        }

        return m_isBuyLimitReach;
    }

    public void updateShopDisabledLayer()
    {
        if (m_disabledLayer != null)
            m_disabledLayer.GetComponent<BasicSpriteSetup>().setTextureByName(ShopSystem.getInstance().getShopItemDisabledLayerName());
    }

    public override bool onMouseEnter()
    {
        if (m_buyIcon.gameObject.activeInHierarchy)
        {
            m_buyIcon.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;
        }

        return base.onMouseEnter();
    }

    public override void onMouseExit()
    {
        // Keeps the dim colour set by setButtonEnabledDim while the limit is reached.
        if (!m_isBuyLimitReach)
            base.onMouseExit();

        if (m_buyIcon.gameObject.activeInHierarchy)
        {
            m_buyIcon.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
        }
    }

    public override void onMouseUp()
    {
        if (messagee != null && message != GlobalDefination.ControllerAction.NONE)
        {
            messagee.SendMessage(message.ToString(), m_shopItemId);
            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUTTON);
        }
    }

    public void setActiveResursively(bool _active)
    {
        gameObject.SetActive(_active);

        if (m_priceTextObject != null)
            m_priceTextObject.gameObject.SetActive(_active);

        // The buy icon is hidden here whatever _active is; showBuyIcon is what shows it.
        m_buyIcon.gameObject.SetActive(false);

        // buy limit
        if (!updateShopLimitBuy(_active) && !TutorialSystem.isTutorialRunning)
        {
            setAvailable(true);
            base.onMouseExit();
        }
    }

    public void showBuyIcon(bool _active)
    {
        m_buyIcon.gameObject.SetActive(_active);

        // buy limit
        if (_active)
        {
            // Checks whether buying one more would reach the inventory limit. If so, the icon gets
            // m_toggleTex2 and the entry loses its collider.
            bool reachLimit = ShopSystem.getInstance().checkInventoryReachLimitAfterBuy(m_shopItemId);

            m_buyIcon.setTexture(!reachLimit);

            if (reachLimit)
            {
                setAvailable(false);
            }
        }
        else
        {
            setAvailable(true);
            base.onMouseExit();
        }
    }

    public void showDisabledLayer(bool _servicesBought, bool _itemTabOn)
    {
        if (m_disabledLayer != null)
        {
            // The disabled layer shows only when both flags are true; for example, services bought
            // with the item tab off keeps it hidden.
            m_disabledLayer.SetActive(_servicesBought && _itemTabOn);

            if (m_removeAdsLayer != null)
            {
                m_removeAdsLayer.SetActive(_itemTabOn);

                if (_servicesBought)
                {
                    m_removeAdsLayer.GetComponent<Renderer>().material.color = GlobalDefination.DIM_COLOR;

                    if (m_infoButton != null)
                        m_infoButton.SetActive(false);
                }
                else
                {
                    m_removeAdsLayer.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);

                    if (m_infoButton != null)
                        m_infoButton.SetActive(_itemTabOn);
                }
            }
        }
    }

    private void updateDisabledLayer()
    {
        if (m_disabledLayer != null)
        {
            // Matches one of three booster ids to its player setting; any other id leaves the
            // layer unchanged.
            if (m_shopItemId == ShopId.ITEM_ENERGYAMP)
                m_disabledLayer.SetActive(PlayerSystem.getInstance().getSetting().isEnergyBoosterOn());
            else if (m_shopItemId == ShopId.ITEM_GOLDBOOST)
                m_disabledLayer.SetActive(PlayerSystem.getInstance().getSetting().isGoldBoosterOn());
            else if (m_shopItemId == ShopId.ITEM_MAGNET)
                m_disabledLayer.SetActive(PlayerSystem.getInstance().getSetting().isMagnetOn);
        }
    }
}
