/*
 * Exits with code 0 when DicomObjects reports at least one installed license, and with 1 when none
 * are.
 */
using System;
using DicomObjects;

namespace VeldeVik
{
    class Program
    {
        static void Main(string[] args)
        {
            if (DicomLicense.InstalledLicenses.Length != 0)
            {
                Environment.Exit(0);
            }
            else
            {
                Environment.Exit(1);
            }
        }
    }
}
