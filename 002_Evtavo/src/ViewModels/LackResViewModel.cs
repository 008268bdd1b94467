/*
 * View model for the missing-resource page; it holds no state and adds nothing to
 * ObservableRecipient.
 */
using CommunityToolkit.Mvvm.ComponentModel;

using Evtavo.Contracts.ViewModels;
using Evtavo.Core.Contracts.Services;
using Evtavo.Models;
using Evtavo.Services;
using Microsoft.UI.Xaml.Media.Imaging;

namespace Evtavo.ViewModels;

public partial class LackResViewModel : ObservableRecipient
{
  public LackResViewModel()
  {
  }
}
