/*
 * Runs an in-game shop panel that sells one-time boosts in three categories (health, armor and
 * damage), each offered as a left, middle and right option with its own price and value. Open
 * switches off the objects in masOffObjs, fades in the background and then shows the panel, with
 * the health tab selected first. Pressing a tab fills the shared price and value texts and sets
 * typeInset, which decides which category the left, middle and right buy buttons act on. A buy
 * asks the shop for the price and, when it agrees, records the slot, hides the buy buttons and
 * stores the value in a static field.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BusterBihaviour : MonoBehaviour
{
    /// <summary>
    /// Static, so the purchased values are shared by every instance and stay set after this object
    /// is gone; each keeps its default until a buy in that category succeeds.
    /// </summary>
    public static int bustDamage;
    public static int bustArmor;
    public static int bustHealth;

    /// <summary>
    /// Selected tab, set by the three tab methods and read by the three buy methods; before any tab
    /// is pressed it holds health, the enum's first value.
    /// </summary>
    TypeInset typeInset;

    /// <summary>
    /// Bought slot per category: 0 means nothing bought, and 1, 2 and 3 mean the left, middle and
    /// right option. Once it is non-zero, that tab shows only the matching Ok marker and keeps the
    /// buy buttons hidden.
    /// </summary>
    int isBuyHealth = 0;
    int isBuyArmor = 0;
    int isBuyDamage = 0;

    public MoneyBih shop;

    [Space(10)]
    public GameObject objBtnLeftOk;
    public GameObject objBtnMiddleOk;
    public GameObject objBtnRightOk;

    [Space(5)]
    public GameObject objBtnLeft;
    public GameObject objBtnMiddle;
    public GameObject objBtnRight;
    
    [Space(20)]
    public int valueArmorLeft; 
    public int valueArmorMiddle;
    public int valueArmorRight;
    
    [Space(5)]
    public int valueDamageLeft;
    public int valueDamageMiddle;
    public int valueDamageRight;

    [Space(5)]
    public int valueHealthLeft;
    public int valueHealthMiddle;
    public int valueHealthRight;

    [Space(5)]
    public Text textValueLeft;
    public Text textValueMidle;
    public Text textValueRight;

    [Space(15)]
    public int priceArmorLeft;
    public int priceArmorMiddle;
    public int priceArmorRight;

    [Space(5)]
    public int priceDamageLeft;
    public int priceDamageMiddle;
    public int priceDamageRight;

    [Space(5)]
    public int priceHealthLeft;
    public int priceHealthMiddle;
    public int priceHealthRight;

    [Space(5)]
    public Text textPriceLeft;
    public Text textPriceMiddle;
    public Text textPriceRight;
    
    [Space(20)]
    public Sprite sprDamage;
    public Sprite sprArmor;
    public Sprite sprHealth;
    
    /// <summary>
    /// Every image here gets the current category's sprite when a tab is pressed.
    /// </summary>
    public Image[] ims;

    [Space(10)]
    public Color colBtnTxtOn;
    public Color colBtnTxtOff;

    public Sprite sprBtnOn;
    public Sprite sprBtnOff;

    [Space(10)]
    public Image imBtnHealth;
    public Image imBtnArmor;
    public Image imBtnDamage;

    [Space(10)]
    public Text txtBtnHealth;
    public Text txtBtnArmor;
    public Text txtBtnDamage;

    /// <summary>
    /// Own Image, used as the fading background; it is hidden in Start and faded in by CoroutBack.
    /// </summary>
    Image imBack;

    [Space(10)]
    public GameObject objPanel;
    public GameObject[] masOffObjs;
    
    // Use this for initialization
    void Start ()
    {
        // The background and the panel start hidden and appear only through Open.
        imBack = GetComponent<Image>();
        imBack.enabled = false;

        objPanel.SetActive(false);
    }

    public void Open()
    {
        // Objects in masOffObjs are switched off as the shop opens.
        foreach (var item in masOffObjs)
        {
            item.SetActive(false);
        }

        // The panel is activated only in the callback, after the background fade ends. The health
        // tab is filled in right away, so its texts are ready when the panel appears.
        StartCoroutine(CoroutBack(()=> 
        {
            objPanel.SetActive(true);
        }));

        OnPressHealth();
    }

    /// <summary>
    /// Uses the background's current colour with alpha 0 and alpha 1 as the end points and lerps
    /// between them by k, one 0.05 step per frame. The fade therefore takes about twenty frames
    /// before actionEnd runs, and only alpha changes.
    /// </summary>
    IEnumerator CoroutBack(System.Action actionEnd)
    {
        imBack.enabled = true;
        Color col = imBack.color;

        col.a = 0;
        Color col2 = col;
        col2.a = 1;
        for (float k = 0; k <= 1; k+=0.05f)
        {
            imBack.color = Color.Lerp(col, col2, k);
            yield return true;
        }

        actionEnd();
    }
    
    public void OnPressHealth()
    {
        // Clears every tab's highlight and Ok marker first, so only this tab ends up marked.
        AllOff();

        imBtnHealth.sprite = sprBtnOn;
        txtBtnHealth.color = colBtnTxtOn;
        foreach (var item in ims)
        {
            item.sprite = sprHealth;
        }

        textPriceLeft.text = priceHealthLeft.ToString();
        textPriceMiddle.text = priceHealthMiddle.ToString();
        textPriceRight.text = priceHealthRight.ToString();

        textValueLeft.text = valueHealthLeft.ToString();
        textValueMidle.text = valueHealthMiddle.ToString();
        textValueRight.text = valueHealthRight.ToString();

        typeInset = TypeInset.health;
        
        // Example: after the middle health option is bought, isBuyHealth is 2, so the buy buttons
        // are hidden and only the middle Ok marker shows. With 0, the three buy buttons are shown
        // again, since another tab may have hidden them.
        if (isBuyHealth != 0)
        {
            BtnOff();

            if (isBuyHealth == 1)
            {
                objBtnLeftOk.SetActive(true);
            }
            else if (isBuyHealth == 2)
            {
                objBtnMiddleOk.SetActive(true);
            }
            else if (isBuyHealth == 3)
            {
                objBtnRightOk.SetActive(true);
            }
        }
        else
        {
            BtnOn();
        }
    }

    public void OnPressArmor()
    {
        AllOff();

        imBtnArmor.sprite = sprBtnOn;
        txtBtnArmor.color = colBtnTxtOn;

        foreach (var item in ims)
        {
            item.sprite = sprArmor;
        }

        textPriceLeft.text = priceArmorLeft.ToString();
        textPriceMiddle.text = priceArmorMiddle.ToString();
        textPriceRight.text = priceArmorRight.ToString();

        textValueLeft.text = valueArmorLeft.ToString();
        textValueMidle.text = valueArmorMiddle.ToString();
        textValueRight.text = valueArmorRight.ToString();

        typeInset = TypeInset.armor;

        // Same rule as the health tab, read from isBuyArmor.
        if (isBuyArmor != 0)
        {
            BtnOff();

            if (isBuyArmor == 1)
            {
                objBtnLeftOk.SetActive(true);
            }
            else if (isBuyArmor == 2)
            {
                objBtnMiddleOk.SetActive(true);
            }
            else if (isBuyArmor == 3)
            {
                objBtnRightOk.SetActive(true);
            }
        }
        else
        {
            BtnOn();
        }
    }

    public void OnPressDamage()
    {
        AllOff();

        imBtnDamage.sprite = sprBtnOn;
        txtBtnDamage.color = colBtnTxtOn;

        foreach (var item in ims)
        {
            item.sprite = sprDamage;
        }

        textPriceLeft.text = priceDamageLeft.ToString();
        textPriceMiddle.text = priceDamageMiddle.ToString();
        textPriceRight.text = priceDamageRight.ToString();

        textValueLeft.text = valueDamageLeft.ToString();
        textValueMidle.text = valueDamageMiddle.ToString();
        textValueRight.text = valueDamageRight.ToString();

        typeInset = TypeInset.damage;

        // Same rule again, read from isBuyDamage.
        if (isBuyDamage != 0)
        {
            BtnOff();

            if (isBuyDamage == 1)
            {
                objBtnLeftOk.SetActive(true);
            }
            else if (isBuyDamage == 2)
            {
                objBtnMiddleOk.SetActive(true);
            }
            else if (isBuyDamage == 3)
            {
                objBtnRightOk.SetActive(true);
            }
        }
        else
        {
            BtnOn();
        }
    }
    
    /// <summary>
    /// Resets all three tab buttons to the off sprite and text colour and hides every Ok marker;
    /// the buy buttons are left for the caller to show or hide.
    /// </summary>
    void AllOff()
    {
        imBtnArmor.sprite = sprBtnOff;
        imBtnDamage.sprite = sprBtnOff;
        imBtnHealth.sprite = sprBtnOff;

        txtBtnArmor.color = colBtnTxtOff;
        txtBtnDamage.color = colBtnTxtOff;
        txtBtnHealth.color = colBtnTxtOff;

        objBtnLeftOk.SetActive(false);
        objBtnMiddleOk.SetActive(false);
        objBtnRightOk.SetActive(false);
    }

    public void OnPressLeft()
    {
        // typeInset picks which left-hand price and value apply. The purchase goes through only
        // when shop.GetMoney returns true for that price; on false nothing here changes and the
        // buy buttons stay visible.
        switch (typeInset)
        {
            case TypeInset.health:
                if (shop.GetMoney(priceHealthLeft))
                {
                    isBuyHealth = 1;
                    BtnOff();

                    objBtnLeftOk.SetActive(true);

                    // The static field takes the bought option's value; for example,
                    // valueHealthLeft of 50 makes bustHealth 50.
                    bustHealth = valueHealthLeft;
                }
                break;

            case TypeInset.armor:
                if (shop.GetMoney(priceArmorLeft))
                {
                    isBuyArmor = 1;
                    BtnOff();

                    objBtnLeftOk.SetActive(true);

                    bustArmor = valueArmorLeft;
                }
                break;

            case TypeInset.damage:
                if (shop.GetMoney(priceDamageLeft))
                {
                    isBuyDamage = 1;
                    BtnOff();

                    objBtnLeftOk.SetActive(true);

                    bustDamage = valueDamageLeft;
                }
                break;
            default:
                break;
        }
    }

    public void OnPressMiddle()
    {
        // Same flow as OnPressLeft for the middle slot, recording 2 in the category's bought flag.
        switch (typeInset)
        {
            case TypeInset.health:
                if (shop.GetMoney(priceHealthMiddle))
                {
                    isBuyHealth = 2;
                    BtnOff();

                    objBtnMiddleOk.SetActive(true);

                    bustHealth = valueHealthMiddle;
                }
                break;

            case TypeInset.armor:
                if (shop.GetMoney(priceArmorMiddle))
                {
                    isBuyArmor = 2;
                    BtnOff();

                    objBtnMiddleOk.SetActive(true);

                    bustArmor = valueArmorMiddle;
                }
                break;

            case TypeInset.damage:
                if (shop.GetMoney(priceDamageMiddle))
                {
                    isBuyDamage = 2;
                    BtnOff();

                    objBtnMiddleOk.SetActive(true);

                    bustDamage = valueDamageMiddle;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Same flow for the right slot, recording 3.
    /// </summary>
    public void OnPressRight()
    {
        switch (typeInset)
        {
            case TypeInset.health:
                if (shop.GetMoney(priceHealthRight))
                {
                    isBuyHealth = 3;
                    BtnOff();

                    objBtnRightOk.SetActive(true);

                    bustHealth = valueHealthRight;
                }
                break;

            case TypeInset.armor:
                if (shop.GetMoney(priceArmorRight))
                {
                    isBuyArmor = 3;
                    BtnOff();

                    objBtnRightOk.SetActive(true);

                    bustArmor = valueArmorRight;
                }
                break;

            case TypeInset.damage:
                if (shop.GetMoney(priceDamageRight))
                {
                    isBuyDamage = 3;
                    BtnOff();

                    objBtnRightOk.SetActive(true);

                    bustDamage = valueDamageRight;
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Shows or hides the three buy buttons together; the Ok markers are handled separately.
    /// </summary>
    void BtnOn()
    {
        objBtnLeft.SetActive(true);
        objBtnMiddle.SetActive(true);
        objBtnRight.SetActive(true);
    }

    void BtnOff()
    {
        objBtnLeft.SetActive(false);
        objBtnMiddle.SetActive(false);
        objBtnRight.SetActive(false);
    }

    /// <summary>
    /// Tabs of the shop; health is the default value of an unset typeInset.
    /// </summary>
    enum TypeInset
    {
        health,
        armor,
        damage
    }
}
