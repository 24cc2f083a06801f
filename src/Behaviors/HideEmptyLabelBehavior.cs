/*
 * Hides a Label whenever its Text is null, empty or only whitespace, and shows it otherwise. It
 * does this by listening to the label's PropertyChanged events while the behavior is attached.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace CawTab.Behaviors
{
	public class HideEmptyLabelBehavior : Behavior<Label>
    {
        protected override void OnAttachedTo(Label label)
        {
            base.OnAttachedTo(label);
            // Visibility is recomputed only on later Text changes, so the text already set when
            // the behavior attaches is not checked.
            label.PropertyChanged += Label_OnPropertyChanged;
        }
 
        protected override void OnDetachingFrom(Label label)
        {
            base.OnDetachingFrom(label);
            label.PropertyChanged -= Label_OnPropertyChanged;
        }
 
        void Label_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                UpdateVisibility(sender as Label);
            }
        }
 
        void UpdateVisibility(Label label)
        {
            if (label != null)
            {
                label.IsVisible = !string.IsNullOrWhiteSpace(label.Text);
            }
        }
	}
}
