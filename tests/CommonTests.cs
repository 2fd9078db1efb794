/*
 * Checks two extension methods from alrevan.Common: IsEmail must reject a long non-address within
 * a time limit, and Thumb in Cut mode must crop rather than stretch an image narrower than the
 * box.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using alrevan.Common;
using Xunit;

namespace alrevan.Tests
{
    public class CommonTests
    {
        [Fact]
        public void IsEmailAnswersAtOnceForALongNonAddress()
        {
            Assert.True("a.b-c@d.example".IsEmail());
            // Running on a task with a five-second Wait makes a slow match fail the test instead
            // of hanging it.
            var check = Task.Run(() => (new string('a', 40) + "!").IsEmail());
            Assert.True(check.Wait(5000));
            Assert.False(check.Result);
        }

        [Fact]
        public void CutKeepsTheShapeOfAnImageNarrowerThanTheBox()
        {
            using (var tall = new Bitmap(5, 40))
            using (var g = Graphics.FromImage(tall))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Black, 0, 15, 5, 5);
                // The 5 by 40 image is not scaled up: the box's aspect gives 5 by 10, taken from
                // rows 15 to 24, so the black square at rows 15 to 19 lands in the top half.
                using (var thumb = (Bitmap)tall.Thumb(new Size(10, 10), ImageThumbMode.Cut))
                {
                    Assert.Equal(new Size(5, 10), thumb.Size);
                    Assert.True(thumb.GetPixel(2, 2).R < 128);
                    Assert.True(thumb.GetPixel(2, 7).R > 128);
                }
            }
        }
    }
}
