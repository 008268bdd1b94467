#pragma warning disable 1591

namespace Evtavo.Views
{
    public sealed partial class HomePage : global::Microsoft.UI.Xaml.Controls.Page, global::System.ComponentModel.INotifyPropertyChanged, global::Microsoft.UI.Xaml.Markup.IComponentConnector
    {
        private partial class FnosImageTemplate
        {
            private partial class FnosImageBindingRef
            {
                public void OnSourcePropertyChanged(object obj, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    HomePage.FnosImageTemplate template = GetOwner();
                    if (template != null)
                    {
                        string propName = e.PropertyName;
                        global::Evtavo.Helpers.FnosImageFileInfo data = obj as global::Evtavo.Helpers.FnosImageFileInfo;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (data != null)
                            {
                                template.SetImageName(data.ImageName, ImageScoreFlag);
                                template.SetFnosScore(data.FnosScore, ImageScoreFlag);
                                template.SetFnosSubtitle(data.FnosSubtitle, ImageScoreFlag);
                            }
                        }
                        else
                        {
                            if (propName == "ImageName")
                            {
                                if (data != null)
                                {
                                    template.SetImageName(data.ImageName, ImageScoreFlag);
                                }
                            }
                            else if (propName == "FnosScore")
                            {
                                if (data != null)
                                {
                                    template.SetFnosScore(data.FnosScore, ImageScoreFlag);
                                }
                            }
                            else if (propName == "FnosSubtitle")
                            {
                                if (data != null)
                                {
                                    template.SetFnosSubtitle(data.FnosSubtitle, ImageScoreFlag);
                                }
                            }
                        }
                    }
                }

                public void SetSource(global::Evtavo.Helpers.FnosImageFileInfo data)
                {
                    HomePage.FnosImageTemplate template = GetOwner();
                    if (template != null)
                    {
                        if (template.fnosImage != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)template.fnosImage).PropertyChanged -= this.OnSourcePropertyChanged;
                        }
                        if (data != null)
                        {
                            template.fnosImage = data;
                            ((global::System.ComponentModel.INotifyPropertyChanged)data).PropertyChanged += this.OnSourcePropertyChanged;
                        }
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private class FnosMediaTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, HomePage.ComponentBindings
        {
            private global::Evtavo.Helpers.FnosMediaImageFileInfo imageInfo;
            private bool isBound;
            private const int allChangesFlag = (1 << 31);
            private const int imageChangeFlag = (1 << 30);
            private bool handlerHooked;
            private global::System.WeakReference viewItemRef;
            private FnosMediaListener listener;

            public FnosMediaTemplate()
            {
                listener = new FnosMediaListener(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 131:
                        viewItemRef = new global::System.WeakReference((global::Evtavo.Controls.MediaGridViewItem)target);
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetItem(args.NewValue))
                {
                    Unload();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetItem(item);
                    if (!handlerHooked)
                    {
                        handlerHooked = true;
                        global::Evtavo.Controls.MediaGridViewItem element = viewItemRef.Target as global::Evtavo.Controls.MediaGridViewItem;
                        if (element != null)
                        {
                            element.DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isBound = true;
                }
                ApplyImage(global::WinRT.CastExtensions.As<global::Evtavo.Helpers.FnosMediaImageFileInfo>(item), 1 << (int)phase);
            }

            public void Recycle()
            {
                listener.Detach();
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                ApplyImage(imageInfo, allChangesFlag);
                isBound = true;
            }

            public void Show()
            {
                listener.Detach();
                isBound = false;
            }

            public void Select(int index)
            {
                throw new global::System.ArgumentException(global::Resources.StringPool.aGY());
            }

            public bool SetItem(object item)
            {
                listener.Detach();
                if (item != null)
                {
                    imageInfo = global::WinRT.CastExtensions.As<global::Evtavo.Helpers.FnosMediaImageFileInfo>(item);
                    return true;
                }
                return false;
            }

            private void ApplyImage(global::Evtavo.Helpers.FnosMediaImageFileInfo info, int phase)
            {
                listener.SetSource(info);
                if (info != null && (phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0)
                {
                    ApplyImageName(info.ImageName, phase);
                }
            }

            private void ApplyImageName(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.MediaGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetMediaCaption(viewItemRef.Target as global::Evtavo.Controls.MediaGridViewItem, value, null);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class FnosMediaListener
            {
                private global::System.WeakReference<FnosMediaTemplate> owner;

                public FnosMediaListener(FnosMediaTemplate template)
                {
                    owner = new global::System.WeakReference<FnosMediaTemplate>(template);
                }

                public FnosMediaTemplate GetOwner()
                {
                    FnosMediaTemplate template = null;
                    if (owner != null)
                    {
                        owner.TryGetTarget(out template);
                        if (template == null)
                        {
                            owner = null;
                            Detach();
                        }
                    }
                    return template;
                }

                public void Detach()
                {
                    SetSource(null);
                }

                public void OnSourcePropertyChanged(object obj, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    FnosMediaTemplate template = GetOwner();
                    if (template != null)
                    {
                        string propName = e.PropertyName;
                        global::Evtavo.Helpers.FnosMediaImageFileInfo data = obj as global::Evtavo.Helpers.FnosMediaImageFileInfo;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (data != null)
                            {
                                template.ApplyImageName(data.ImageName, imageChangeFlag);
                            }
                        }
                        else
                        {
                            if (propName == "ImageName")
                            {
                                if (data != null)
                                {
                                    template.ApplyImageName(data.ImageName, imageChangeFlag);
                                }
                            }
                        }
                    }
                }

                public void SetSource(global::Evtavo.Helpers.FnosMediaImageFileInfo data)
                {
                    FnosMediaTemplate template = GetOwner();
                    if (template != null)
                    {
                        if (template.imageInfo != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)template.imageInfo).PropertyChanged -= this.OnSourcePropertyChanged;
                        }
                        if (data != null)
                        {
                            template.imageInfo = data;
                            ((global::System.ComponentModel.INotifyPropertyChanged)data).PropertyChanged += this.OnSourcePropertyChanged;
                        }
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private class JellyfinImageTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, HomePage.ComponentBindings
        {
            private global::Evtavo.Helpers.JellyfinImageFileInfo imageInfo;
            private bool isBound;
            private const int allChangesFlag = (1 << 31);
            private const int imageChangeFlag = (1 << 30);
            private bool handlerHooked;
            private global::System.WeakReference viewItemRef;
            private JellyfinImageListener listener;

            public JellyfinImageTemplate()
            {
                listener = new JellyfinImageListener(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 133:
                        viewItemRef = new global::System.WeakReference((global::Evtavo.Controls.FilmGridViewItem)target);
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetItem(args.NewValue))
                {
                    Unload();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetItem(item);
                    if (!handlerHooked)
                    {
                        handlerHooked = true;
                        global::Evtavo.Controls.FilmGridViewItem element = viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem;
                        if (element != null)
                        {
                            element.DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isBound = true;
                }
                ApplyImage(global::WinRT.CastExtensions.As<global::Evtavo.Helpers.JellyfinImageFileInfo>(item), 1 << (int)phase);
            }

            public void Recycle()
            {
                listener.Detach();
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                ApplyImage(imageInfo, allChangesFlag);
                isBound = true;
            }

            public void Show()
            {
                listener.Detach();
                isBound = false;
            }

            public void Select(int index)
            {
                throw new global::System.ArgumentException(global::Resources.StringPool.aGY());
            }

            public bool SetItem(object item)
            {
                listener.Detach();
                if (item != null)
                {
                    imageInfo = global::WinRT.CastExtensions.As<global::Evtavo.Helpers.JellyfinImageFileInfo>(item);
                    return true;
                }
                return false;
            }

            private void ApplyImage(global::Evtavo.Helpers.JellyfinImageFileInfo info, int phase)
            {
                listener.SetSource(info);
                if (info != null && (phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0)
                {
                    ApplyImageName(info.ImageName, phase);
                    ApplyScore(info.JellyfinScore, phase);
                    ApplySubtitle(info.JellyfinSubtitle, phase);
                }
            }

            private void ApplyImageName(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetFilmGridCaption(viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem, value, null);
                }
            }

            private void ApplyScore(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetFilmScore(viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem, value, null);
                }
            }

            private void ApplySubtitle(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetFilmTime(viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem, value, null);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class JellyfinImageListener
            {
                private global::System.WeakReference<JellyfinImageTemplate> owner;

                public JellyfinImageListener(JellyfinImageTemplate template)
                {
                    owner = new global::System.WeakReference<JellyfinImageTemplate>(template);
                }

                public JellyfinImageTemplate GetOwner()
                {
                    JellyfinImageTemplate template = null;
                    if (owner != null)
                    {
                        owner.TryGetTarget(out template);
                        if (template == null)
                        {
                            owner = null;
                            Detach();
                        }
                    }
                    return template;
                }

                public void Detach()
                {
                    SetSource(null);
                }

                public void OnSourcePropertyChanged(object obj, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    JellyfinImageTemplate template = GetOwner();
                    if (template != null)
                    {
                        string propName = e.PropertyName;
                        global::Evtavo.Helpers.JellyfinImageFileInfo data = obj as global::Evtavo.Helpers.JellyfinImageFileInfo;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (data != null)
                            {
                                template.ApplyImageName(data.ImageName, imageChangeFlag);
                                template.ApplyScore(data.JellyfinScore, imageChangeFlag);
                                template.ApplySubtitle(data.JellyfinSubtitle, imageChangeFlag);
                            }
                        }
                        else
                        {
                            if (propName == "ImageName")
                            {
                                if (data != null)
                                {
                                    template.ApplyImageName(data.ImageName, imageChangeFlag);
                                }
                            }
                            else if (propName == "JellyfinScore")
                            {
                                if (data != null)
                                {
                                    template.ApplyScore(data.JellyfinScore, imageChangeFlag);
                                }
                            }
                            else if (propName == "JellyfinSubtitle")
                            {
                                if (data != null)
                                {
                                    template.ApplySubtitle(data.JellyfinSubtitle, imageChangeFlag);
                                }
                            }
                        }
                    }
                }

                public void SetSource(global::Evtavo.Helpers.JellyfinImageFileInfo data)
                {
                    JellyfinImageTemplate template = GetOwner();
                    if (template != null)
                    {
                        if (template.imageInfo != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)template.imageInfo).PropertyChanged -= this.OnSourcePropertyChanged;
                        }
                        if (data != null)
                        {
                            template.imageInfo = data;
                            ((global::System.ComponentModel.INotifyPropertyChanged)data).PropertyChanged += this.OnSourcePropertyChanged;
                        }
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private class JellyfinMediaTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, HomePage.ComponentBindings
        {
            private global::Evtavo.Helpers.JellyfinMediaImageFileInfo imageInfo;
            private bool isBound;
            private const int allChangesFlag = (1 << 31);
            private const int imageChangeFlag = (1 << 30);
            private bool handlerHooked;
            private global::System.WeakReference viewItemRef;
            private JellyfinMediaListener listener;

            public JellyfinMediaTemplate()
            {
                listener = new JellyfinMediaListener(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 135:
                        viewItemRef = new global::System.WeakReference((global::Evtavo.Controls.MediaGridViewItem)target);
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetItem(args.NewValue))
                {
                    Unload();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetItem(item);
                    if (!handlerHooked)
                    {
                        handlerHooked = true;
                        global::Evtavo.Controls.MediaGridViewItem element = viewItemRef.Target as global::Evtavo.Controls.MediaGridViewItem;
                        if (element != null)
                        {
                            element.DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isBound = true;
                }
                ApplyImage(global::WinRT.CastExtensions.As<global::Evtavo.Helpers.JellyfinMediaImageFileInfo>(item), 1 << (int)phase);
            }

            public void Recycle()
            {
                listener.Detach();
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                ApplyImage(imageInfo, allChangesFlag);
                isBound = true;
            }

            public void Show()
            {
                listener.Detach();
                isBound = false;
            }

            public void Select(int index)
            {
                throw new global::System.ArgumentException(global::Resources.StringPool.aGY());
            }

            public bool SetItem(object item)
            {
                listener.Detach();
                if (item != null)
                {
                    imageInfo = global::WinRT.CastExtensions.As<global::Evtavo.Helpers.JellyfinMediaImageFileInfo>(item);
                    return true;
                }
                return false;
            }

            private void ApplyImage(global::Evtavo.Helpers.JellyfinMediaImageFileInfo info, int phase)
            {
                listener.SetSource(info);
                if (info != null && (phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0)
                {
                    ApplyImageName(info.ImageName, phase);
                }
            }

            private void ApplyImageName(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.MediaGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetMediaCaption(viewItemRef.Target as global::Evtavo.Controls.MediaGridViewItem, value, null);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class JellyfinMediaListener
            {
                private global::System.WeakReference<JellyfinMediaTemplate> owner;

                public JellyfinMediaListener(JellyfinMediaTemplate template)
                {
                    owner = new global::System.WeakReference<JellyfinMediaTemplate>(template);
                }

                public JellyfinMediaTemplate GetOwner()
                {
                    JellyfinMediaTemplate template = null;
                    if (owner != null)
                    {
                        owner.TryGetTarget(out template);
                        if (template == null)
                        {
                            owner = null;
                            Detach();
                        }
                    }
                    return template;
                }

                public void Detach()
                {
                    SetSource(null);
                }

                public void OnSourcePropertyChanged(object obj, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    JellyfinMediaTemplate template = GetOwner();
                    if (template != null)
                    {
                        string propName = e.PropertyName;
                        global::Evtavo.Helpers.JellyfinMediaImageFileInfo data = obj as global::Evtavo.Helpers.JellyfinMediaImageFileInfo;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (data != null)
                            {
                                template.ApplyImageName(data.ImageName, imageChangeFlag);
                            }
                        }
                        else
                        {
                            if (propName == "ImageName")
                            {
                                if (data != null)
                                {
                                    template.ApplyImageName(data.ImageName, imageChangeFlag);
                                }
                            }
                        }
                    }
                }

                public void SetSource(global::Evtavo.Helpers.JellyfinMediaImageFileInfo data)
                {
                    JellyfinMediaTemplate template = GetOwner();
                    if (template != null)
                    {
                        if (template.imageInfo != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)template.imageInfo).PropertyChanged -= this.OnSourcePropertyChanged;
                        }
                        if (data != null)
                        {
                            template.imageInfo = data;
                            ((global::System.ComponentModel.INotifyPropertyChanged)data).PropertyChanged += this.OnSourcePropertyChanged;
                        }
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private class EmbyImageTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, HomePage.ComponentBindings
        {
            private global::Evtavo.Helpers.EmbyImageFileInfo imageInfo;
            private bool isBound;
            private const int allChangesFlag = (1 << 31);
            private const int imageChangeFlag = (1 << 30);
            private bool handlerHooked;
            private global::System.WeakReference viewItemRef;
            private EmbyImageListener listener;

            public EmbyImageTemplate()
            {
                listener = new EmbyImageListener(this);
            }

            public void Connect(int connectionId, object target)
            {
                switch(connectionId)
                {
                    case 137:
                        viewItemRef = new global::System.WeakReference((global::Evtavo.Controls.FilmGridViewItem)target);
                        break;
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            public global::Microsoft.UI.Xaml.Markup.IComponentConnector GetBindingConnector(int connectionId, object target)
            {
                global::Microsoft.UI.Xaml.Markup.IComponentConnector returnValue = null;
                return returnValue;
            }

            public void OnDataContextChanged(global::Microsoft.UI.Xaml.FrameworkElement sender, global::Microsoft.UI.Xaml.DataContextChangedEventArgs args)
            {
                if (SetItem(args.NewValue))
                {
                    Unload();
                }
            }

            public bool ProcessBinding(uint phase)
            {
                throw new global::System.NotSupportedException();
            }

            public int ProcessBindings(global::Microsoft.UI.Xaml.Controls.ContainerContentChangingEventArgs args)
            {
                int nextPhase = -1;
                ProcessBindings(args.Item, args.ItemIndex, (int)(args.Phase), out nextPhase);
                return nextPhase;
            }

            public void ResetTemplate()
            {
                Recycle();
            }

            public void ProcessBindings(object item, int itemIndex, int phase, out int nextPhase)
            {
                nextPhase = -1;
                if (phase == 0)
                {
                    nextPhase = -1;
                    SetItem(item);
                    if (!handlerHooked)
                    {
                        handlerHooked = true;
                        global::Evtavo.Controls.FilmGridViewItem element = viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem;
                        if (element != null)
                        {
                            element.DataContextChanged -= this.OnDataContextChanged;
                        }
                    }
                    isBound = true;
                }
                ApplyImage(global::WinRT.CastExtensions.As<global::Evtavo.Helpers.EmbyImageFileInfo>(item), 1 << (int)phase);
            }

            public void Recycle()
            {
                listener.Detach();
            }

            public void Load()
            {
                if (!isBound)
                {
                    Unload();
                }
            }

            public void Unload()
            {
                ApplyImage(imageInfo, allChangesFlag);
                isBound = true;
            }

            public void Show()
            {
                listener.Detach();
                isBound = false;
            }

            public void Select(int index)
            {
                throw new global::System.ArgumentException(global::Resources.StringPool.aGY());
            }

            public bool SetItem(object item)
            {
                listener.Detach();
                if (item != null)
                {
                    imageInfo = global::WinRT.CastExtensions.As<global::Evtavo.Helpers.EmbyImageFileInfo>(item);
                    return true;
                }
                return false;
            }

            private void ApplyImage(global::Evtavo.Helpers.EmbyImageFileInfo info, int phase)
            {
                listener.SetSource(info);
                if (info != null && (phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0)
                {
                    ApplyImageName(info.ImageName, phase);
                    ApplyScore(info.EmbyScore, phase);
                    ApplySubtitle(info.EmbySubtitle, phase);
                }
            }

            private void ApplyImageName(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetFilmGridCaption(viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem, value, null);
                }
            }

            private void ApplyScore(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetFilmScore(viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem, value, null);
                }
            }

            private void ApplySubtitle(string value, int phase)
            {
                if ((phase & (allChangesFlag | imageChangeFlag | (1 << 0))) != 0 && (viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem) != null)
                {
                    HomePage.BindingHelpers.SetFilmTime(viewItemRef.Target as global::Evtavo.Controls.FilmGridViewItem, value, null);
                }
            }

            [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
            [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
            private class EmbyImageListener
            {
                private global::System.WeakReference<EmbyImageTemplate> owner;

                public EmbyImageListener(EmbyImageTemplate template)
                {
                    owner = new global::System.WeakReference<EmbyImageTemplate>(template);
                }

                public EmbyImageTemplate GetOwner()
                {
                    EmbyImageTemplate template = null;
                    if (owner != null)
                    {
                        owner.TryGetTarget(out template);
                        if (template == null)
                        {
                            owner = null;
                            Detach();
                        }
                    }
                    return template;
                }

                public void Detach()
                {
                    SetSource(null);
                }

                public void OnSourcePropertyChanged(object obj, global::System.ComponentModel.PropertyChangedEventArgs e)
                {
                    EmbyImageTemplate template = GetOwner();
                    if (template != null)
                    {
                        string propName = e.PropertyName;
                        global::Evtavo.Helpers.EmbyImageFileInfo data = obj as global::Evtavo.Helpers.EmbyImageFileInfo;
                        if (string.IsNullOrEmpty(propName))
                        {
                            if (data != null)
                            {
                                template.ApplyImageName(data.ImageName, imageChangeFlag);
                                template.ApplyScore(data.EmbyScore, imageChangeFlag);
                                template.ApplySubtitle(data.EmbySubtitle, imageChangeFlag);
                            }
                        }
                        else
                        {
                            if (propName == "ImageName")
                            {
                                if (data != null)
                                {
                                    template.ApplyImageName(data.ImageName, imageChangeFlag);
                                }
                            }
                            else if (propName == "EmbyScore")
                            {
                                if (data != null)
                                {
                                    template.ApplyScore(data.EmbyScore, imageChangeFlag);
                                }
                            }
                            else if (propName == "EmbySubtitle")
                            {
                                if (data != null)
                                {
                                    template.ApplySubtitle(data.EmbySubtitle, imageChangeFlag);
                                }
                            }
                        }
                    }
                }

                public void SetSource(global::Evtavo.Helpers.EmbyImageFileInfo data)
                {
                    EmbyImageTemplate template = GetOwner();
                    if (template != null)
                    {
                        if (template.imageInfo != null)
                        {
                            ((global::System.ComponentModel.INotifyPropertyChanged)template.imageInfo).PropertyChanged -= this.OnSourcePropertyChanged;
                        }
                        if (data != null)
                        {
                            template.imageInfo = data;
                            ((global::System.ComponentModel.INotifyPropertyChanged)data).PropertyChanged += this.OnSourcePropertyChanged;
                        }
                    }
                }
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.UI.Xaml.Markup.Compiler"," 3.0.0.2602")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        private partial class EmbyMediaTemplate : global::Microsoft.UI.Xaml.IDataTemplateExtension, global::Microsoft.UI.Xaml.Markup.IDataTemplateComponent, global::Microsoft.UI.Xaml.Markup.IComponentConnector, HomePage.ComponentBindings
        {
            private global::Evtavo.Helpers.EmbyMediaImageFileInfo imageInfo;
            private bool isBound;
            private const int AllPhasesMask = (1 << 31);
            private const int imageChangeFlag = (1 << 30);
            private bool handlerHooked;
            private global::System.WeakReference targetRef;
            private EmbyMediaListener itemHandler;
        }
    }
}
