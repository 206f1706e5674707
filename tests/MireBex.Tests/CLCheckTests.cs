/*
 * Checks the CheckL form at interval 5. The contours at 12, 12.5 and 0 are expected to move to
 * 等高线有误 and be counted. The one at 15.0004 is expected to pass as 15 would.
 */
using System.Linq;
using GrxCAD.DatabaseServices;
using Xunit;
using static MireBex.Tests.TestKit;

namespace MireBex.Tests
{
    public class CLCheckTests
    {
        [Fact]
        public void ContoursOffTheIntervalMoveToTheErrorLayer()
        {
            NewDrawing("8110", "8120");
            Polyline[] lines = { Contour("8120", 10, 0, 0, 10, 0), Contour("8110", 15.0004, 0, 1, 10, 1), Contour("8110", 12, 0, 2, 10, 2),
                                 Contour("8110", 12.5, 0, 3, 10, 3), Contour("8110", 0, 0, 4, 10, 4) };
            var form = Open(new CheckL());
            Set(form, "textBox_Gap", "5");

            string output = Console(() => Click(form, "btn_OK_Click"));

            Assert.Contains("共有3处错误", output);
            Assert.Equal(new[] { "8120", "8110", "等高线有误", "等高线有误", "等高线有误" }, lines.Select(l => l.Layer));
        }
    }
}
