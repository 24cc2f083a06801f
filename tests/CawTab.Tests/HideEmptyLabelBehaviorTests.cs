/*
 * Checks that HideEmptyLabelBehavior hides a label whose text is whitespace or null and shows it
 * again once the text has visible characters.
 */
using CawTab.Behaviors;
using Xamarin.Forms;
using Xunit;

namespace CawTab.Tests
{
    public class HideEmptyLabelBehaviorTests
    {
        [Fact]
        public void HidesBlankTextAndShowsFilledText()
        {
            var label = new Label();
            label.Behaviors.Add(new HideEmptyLabelBehavior());

            label.Text = " ";
            Assert.False(label.IsVisible);
            label.Text = "Natação";
            Assert.True(label.IsVisible);
            label.Text = null;
            Assert.False(label.IsVisible);
        }
    }
}
