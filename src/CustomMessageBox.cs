/*
 * A dialog window showing a message set through a property, which closes itself when the OK button
 * is clicked.
 */
using System.Windows;

namespace QuickBooksToolsHub
{
    public partial class CustomMessageBox : Window
    {
        public CustomMessageBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads and writes the message element's text directly, with no separate stored value.
        /// </summary>
        public string CustomTextBox
        {
            get { return CustomTextBoxMessage.Text; }
            set { CustomTextBoxMessage.Text = value; }
        }
        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }

}
