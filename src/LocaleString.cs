/*
 * Holds one text per language in five public string fields and reads or writes one of them by name
 * through reflection. The implicit string conversion and ToString both pick the field whose name
 * equals Locale.name, so that value must match a field name exactly. The extension classes copy
 * all five fields to and from XML attributes with the same names, and wrap Convert for strings.
 */
using System;
using System.Xml;

[Serializable]
public class LocaleString
{
    public string EN;
    public string KR;
    public string CNS;
    public string CNT;
    public string JP;

    public static implicit operator string(LocaleString val)
    {
        // If Locale.name matches no field, GetField returns null and GetValue throws; a null val
        // throws at GetType.
        return (string)val.GetType().GetField(Locale.name).GetValue(val);
    }

    public override string ToString()
    {
        return (string)this.GetType().GetField(Locale.name).GetValue(this);
    }

    /// <summary>
    /// A locale with no matching field, such as "FR", makes GetField return null so SetValue throws
    /// NullReferenceException.
    /// </summary>
    public void Set(string locale, string value)
    {
        this.GetType().GetField(locale).SetValue(this, value);
    }

    public void SetAll(string value)
    {
        EN = KR = CNS = CNT = JP = value;
    }
}

public static class StringForShopItemExtensions
{
    public static int ToInt32(this string item)
    {
        return Convert.ToInt32(item);
    }

    public static bool ToBoolean(this string item)
    {
        return Convert.ToBoolean(item);
    }

}

public static class LocaleStringExtensions
{
    public static void Export(this LocaleString item, ref XmlDocument doc, ref XmlElement elm)
    {
        elm.SetAttribute("EN", item.EN);
        elm.SetAttribute("KR", item.KR);
        elm.SetAttribute("CNS", item.CNS);
        elm.SetAttribute("CNT", item.CNT);
        elm.SetAttribute("JP", item.JP);
    }

    /// <summary>
    /// Each of the five attributes must exist, because a missing one makes the indexer return null
    /// and InnerText throw.
    /// </summary>
    public static void Import(this LocaleString item, ref XmlDocument doc, ref XmlNode elm)
    {
        item.EN = elm.Attributes["EN"].InnerText;
        item.KR = elm.Attributes["KR"].InnerText;
        item.CNS = elm.Attributes["CNS"].InnerText;
        item.CNT = elm.Attributes["CNT"].InnerText;
        item.JP = elm.Attributes["JP"].InnerText;
    }
}
