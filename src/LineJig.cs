/*
 * Interactive jig that rubber-bands a line from a fixed base point to the cursor. The caller
 * passes the base point, runs the jig with Editor.Drag, and then reads line_1, which holds the
 * last drawn position. Sampler records each new cursor point, and WorldDraw rebuilds and shows the
 * line from it.
 */
using GrxCAD.EditorInput;
using GrxCAD.Geometry;
using GrxCAD.GraphicsInterface;
using GrxCAD.Runtime;
using GrxCAD.Colors;
using Color = GrxCAD.Colors.Color;

namespace MireBex
{
    /// <summary>
    /// 鼠标绘制线条（重载拖拽线条）
    /// </summary>
    public class LineJig : DrawJig
    {
        /// <summary>
        /// 线类型实体
        /// </summary>
        public GrxCAD.DatabaseServices.Line line_1;
        /// <summary>
        /// 选择起点
        /// </summary>
        public Point3d BasePnt;
        /// <summary>
        /// 获取终点
        /// </summary>
        public Point3d AcquirePnt;

        /// <summary>
        /// 类的构造函数
        /// </summary>
        /// <param name="_basePnt">必须输入点</param>
        public LineJig(GrxCAD.Geometry.Point3d _basePnt)
        {
            // A single Line is created here and reused for every redraw, so after the drag it
            // holds the final endpoints.
            line_1 = new GrxCAD.DatabaseServices.Line();
            this.BasePnt = _basePnt;
        }
        /// <summary>
        /// 拖拽获取点
        /// </summary>
        /// <param name="prompts"></param>
        /// <returns></returns>
        protected override SamplerStatus Sampler(JigPrompts prompts)
        {
            JigPromptPointOptions jpO = new JigPromptPointOptions();
            jpO.Message = $"选择终点\n";
            // Mouse release is accepted as a point, negative responses are refused, and ortho mode
            // constrains the point.
            jpO.UserInputControls = (UserInputControls.AcceptMouseUpAsPoint |
                UserInputControls.NoNegativeResponseAccepted |
                UserInputControls.GovernedByOrthoMode);
            //获取点
            PromptPointResult res = prompts.AcquirePoint(jpO);
            if (res.Status != PromptStatus.OK) return SamplerStatus.Cancel;
            // NoChange skips a redraw when the cursor has not moved. AcquirePnt starts at the
            // origin, so a first sample exactly at the origin also counts as no change.
            if (res.Value == AcquirePnt) return SamplerStatus.NoChange;
            else AcquirePnt = res.Value;
            return SamplerStatus.OK;
        }
        /// <summary>
        /// 几何图元
        /// </summary>
        /// <param name="draw"></param>
        /// <returns></returns>
        protected override bool WorldDraw(GrxCAD.GraphicsInterface.WorldDraw draw)
        {
            // Z is set to 0 on both ends, so the line lies in the XY plane whatever the elevation
            // of the picked points.
            Point3d startPt = new Point3d(BasePnt.X, BasePnt.Y,0);
            Point3d endPt = new Point3d(AcquirePnt.X, AcquirePnt.Y, 0);
            line_1.StartPoint = startPt;
            line_1.EndPoint = endPt;
            // Color index 7 is set explicitly rather than taken by layer.
            line_1.Color = Color.FromColorIndex(ColorMethod.ByColor, 7);
            draw.Geometry.Draw(line_1);
            return true;

        }
    }
}
