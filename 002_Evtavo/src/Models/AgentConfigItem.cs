/*
 * Observable model holding a name, a skills path and two flags; the CommunityToolkit generator
 * turns each field into a property that raises change notifications.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging;

namespace Evtavo.Models;

public partial class AgentConfigItem : ObservableObject
{
    [ObservableProperty]
    private string _name = string.Empty;

    [ObservableProperty]
    private string _skillsPath = string.Empty;

    [ObservableProperty]
    private bool _isInstalled;

    [ObservableProperty]
    private bool _isConfigured;
}
