/*
 * Plain data holder pairing a folder description with its Converter.FolderType.
 */
using System;
using System.Windows;


public class CaseCenterFolderData
{
    public string description { get; set; }

    public Converter.FolderType type { get; set; }
}
