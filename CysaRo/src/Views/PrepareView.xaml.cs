using System.Windows.Controls;

namespace CysaRo.Views;

/// <summary>
///     Логика взаимодействия для PrepareView.xaml
/// </summary>
public partial class PrepareView : UserControl
{
	#region Constructors

	/// <summary>
	/// Only loads the XAML; this view has no code-behind logic.
	/// </summary>
	public PrepareView()
	{
		InitializeComponent();
	}

	#endregion
}
