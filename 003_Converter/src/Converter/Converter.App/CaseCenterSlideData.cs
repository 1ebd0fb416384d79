/*
 * Plain data holder for one slide's text fields, with no validation or logic.
 */
using System.Windows;


public class CaseCenterSlideData
{
    public string name { get; set; }
    public string description { get; set; }
    /// <summary>
    /// Organ and staining each have a separate value string, and nothing here keeps a pair
    /// consistent.
    /// </summary>
    public string organ { get; set; }
    public string organvalue { get; set; }
    public string staining { get; set; }
    public string stainingvalue { get; set; }

    public string barcode { get; set; }
}
