/*
 * Holder that pairs a button's UI image and text with the ButtonStructure settings that describe
 * it; the constructor fills all three through the properties, which only wrap the private fields.
 */
using UnityEngine;
using UnityEngine.UI;

//holder class for information about 
public class MovieButtonInfo
{
    UnityEngine.UI.Image m_image;
    ButtonStructure m_buttonStruct;
    UnityEngine.UI.Text m_text;

    public MovieButtonInfo(UnityEngine.UI.Image img, UnityEngine.UI.Text txt, ButtonStructure btnStruct)
    {
        this.areaImage = img;
        this.areaText = txt;
        this.buttonStruct = btnStruct;
    }

    public UnityEngine.UI.Image areaImage { get { return m_image; } set { m_image = value; } }
    public ButtonStructure buttonStruct { get { return m_buttonStruct; } set { m_buttonStruct = value; } }
    public UnityEngine.UI.Text areaText { get { return m_text; } set { m_text = value; } }

}
