using System.Windows;

namespace QuickBooksToolsHub
{
    public partial class QBTHProgressBar : Window
    {
        public QBTHProgressBar()
        {
            InitializeComponent();
        }
    }

}
