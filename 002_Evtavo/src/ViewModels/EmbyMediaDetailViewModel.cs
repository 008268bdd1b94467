/*
 * Exposes a replaceable list of item view models; assigning a new list raises change notification
 * so bound views rebind to it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using Evtavo.Contracts.ViewModels;
using Evtavo.Helpers;
namespace Evtavo.ViewModels;

public partial class EmbyMediaDetailViewModel : ObservableRecipient
{

	private ObservableCollection<EmbyItemViewModel> _EmbyItemList = [];

	public ObservableCollection<EmbyItemViewModel> EmbyItemList
	{
		get => _EmbyItemList;
		set => SetProperty(ref _EmbyItemList, value);
	}
}
