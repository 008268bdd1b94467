/*
 * Plain settings holder with three settable string values naming a folder and two files.
 */
using System.Diagnostics.CodeAnalysis;

namespace Evtavo.Models;

public class LocalSettingsOptions
{
    public string ApplicationDataFolder { get; set; }

    public string LocalSettingsFile { get; set; }

    public string NetConfigSettingsFile { get; set; }
}
