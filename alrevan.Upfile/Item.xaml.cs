/*
 * Displays one Lib.Item taken from the DataContext when the control loads, and keeps its look in
 * step with the item's PropertyChanged events. Clicks on the picture link and the delete link are
 * passed to the item, which raises its own Click and Delete events; the delete link sits at half
 * opacity until hovered.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace alrevan.Upfile
{
    public partial class Item : UserControl
    {
        public Item()
        {
            InitializeComponent();
        }

        public Lib.Item Data { get; private set; }

        void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            var data = DataContext as Lib.Item;
            this.Data = data;
            data.PropertyChanged += Data_PropertyChanged;
            // The handler ignores the property name and recomputes everything from the item, so
            // one call with a null name brings the control up to date at load.
            this.Data_PropertyChanged(data, new System.ComponentModel.PropertyChangedEventArgs(null));
            bordDelete.Opacity = 0.5;
        }

        void Data_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var data = (Lib.Item)sender;
            // The picture link works only for finished items; the text overlay shows whenever Text
            // is set, red when the item failed and dark otherwise.
            lnkPic.IsEnabled = data.Status == Lib.ItemStatus.Done;
            bordText.Visibility = data.Text == null ?
                Visibility.Collapsed : Visibility.Visible;
            bordText.Background = data.Status == Lib.ItemStatus.Error ?
                new SolidColorBrush(Color.FromArgb(200, 255, 0, 0)) :
                new SolidColorBrush(Color.FromArgb(150, 0, 0, 0));
        }

        private void lnkPic_Clicking(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Data.OnClick(e);
        }

        private void lnkDelete_Click(object sender, RoutedEventArgs e)
        {
            this.Data.OnDelete();
        }

        private void bordBg_MouseEnter(object sender, MouseEventArgs e)
        {
            var bd = (Border)sender;
            // Hovering fills the border with its own border brush; leaving resets it to
            // transparent.
            bd.Background = bd.BorderBrush;
        }

        private void bordBg_MouseLeave(object sender, MouseEventArgs e)
        {
            var bd = (Border)sender;
            bd.Background = new SolidColorBrush(Colors.Transparent);
        }

        private void lnkDelete_MouseEnter(object sender, MouseEventArgs e)
        {
            bordDelete.Opacity = 1;
        }

        private void lnkDelete_MouseLeave(object sender, MouseEventArgs e)
        {
            bordDelete.Opacity = 0.5;
        }
    }
}
