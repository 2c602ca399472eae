#pragma warning disable CS1591

namespace TXTvault.Views {
    using System;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;
    using System.Windows.Shell;
    
    
    /// <summary>
    /// Index
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "7.0.4.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public partial class Index : System.Windows.Window, System.Windows.Markup.IComponentConnector, System.Windows.Markup.IStyleConnector {
        
        #pragma warning disable 169, 649
        #pragma warning disable 1591
    
        #line 21 "..\..\..\..\Views\Index.xaml"
        internal System.Windows.Controls.Grid activeList;
        
        #line default
        #line hidden
        
    
        #line 29 "..\..\..\..\Views\Index.xaml"
        internal System.Windows.Controls.TextBox searchField;
        
        #line default
        #line hidden
        
    
        #line 49 "..\..\..\..\Views\Index.xaml"
        internal System.Windows.Controls.ListBox listCredentials;
        
        #line default
        #line hidden
        
    
        #line 128 "..\..\..\..\Views\Index.xaml"
        internal System.Windows.Controls.Grid noItems;
        
        #line default
        #line hidden
        
        #pragma warning restore 1591
        #pragma warning restore 169, 649
        
        private bool _contentLoaded;
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "7.0.4.0")]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Uri resourceLocater = new System.Uri("/TXTvault;V1.1.0;component/views/index.xaml", System.UriKind.Relative);
            
            #line 1 "..\..\..\..\Views\Index.xaml"
            System.Windows.Application.LoadComponent(this, resourceLocater);
            
            #line default
            #line hidden
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "7.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 1:
            
            #line 9 "..\..\..\..\Views\Index.xaml"
            ((TXTvault.Views.Index)(target)).PreviewKeyDown += new System.Windows.Input.KeyEventHandler(this.Window_PreviewKeyDown);
            
            #line default
            #line hidden
            return;
            case 2:
            
            #line 17 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Grid)(target)).MouseDown += new System.Windows.Input.MouseButtonEventHandler(this.Grid_MouseDown);
            
            #line default
            #line hidden
            return;
            case 3:
            
            #line 37 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.hideWindow);
            
            #line default
            #line hidden
            return;
            case 4:
            
            #line 38 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.maximizeWindow);
            
            #line default
            #line hidden
            return;
            case 5:
            
            #line 39 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.closeWindow);
            
            #line default
            #line hidden
            return;
            case 6:
            
            #line 98 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.deleteCredential);
            
            #line default
            #line hidden
            return;
            case 7:
            
            #line 99 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.editCredential);
            
            #line default
            #line hidden
            return;
            case 8:
            
            #line 100 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.addCredential);
            
            #line default
            #line hidden
            return;
            case 9:
            
            #line 114 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.aboutPage);
            
            #line default
            #line hidden
            return;
            case 10:
            
            #line 121 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.settingsPage);
            
            #line default
            #line hidden
            return;
            case 11:
            this.activeList = ((System.Windows.Controls.Grid)(target));
            return;
            case 12:
            this.searchField = ((System.Windows.Controls.TextBox)(target));
            
            #line 30 "..\..\..\..\Views\Index.xaml"
            this.searchField.KeyUp += new System.Windows.Input.KeyEventHandler(this.searchFunction);
            
            #line default
            #line hidden
            return;
            case 13:
            this.listCredentials = ((System.Windows.Controls.ListBox)(target));
            return;
            case 18:
            this.noItems = ((System.Windows.Controls.Grid)(target));
            return;
            }
            this._contentLoaded = true;
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "7.0.4.0")]
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IStyleConnector.Connect(int connectionId, object target) {
            switch (connectionId)
            {
            case 14:
            
            #line 76 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.SeeElement);
            
            #line default
            #line hidden
            break;
            case 15:
            
            #line 78 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.CopyUsername_Click);
            
            #line default
            #line hidden
            break;
            case 16:
            
            #line 82 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.CopyPassword_Click);
            
            #line default
            #line hidden
            break;
            case 17:
            
            #line 86 "..\..\..\..\Views\Index.xaml"
            ((System.Windows.Controls.Button)(target)).Click += new System.Windows.RoutedEventHandler(this.SetFavorite_Click);
            
            #line default
            #line hidden
            break;
            }
        }
    }
}

#pragma warning restore CS1591
