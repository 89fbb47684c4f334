/*
 * Holds the extend-trim dialog's result: the reference face kind and the distance in feet.
 */
namespace IxroBex.ShowDialog.ExtendTrim
{
    /// <summary>
    /// 延伸裁剪的参照面：拾取钢筋所在实体的面，或拾取参照平面
    /// </summary>
    public enum EReferenceFaceType
    {
        /// <summary>
        /// The order matches the combo items, because the form casts SelectedIndex to this enum.
        /// </summary>
        eOneRebarFace,
        eReferencePlane,
    }

    /// <summary>
    /// 延伸裁剪界面的数据，距离为英尺
    /// </summary>
    public class ExtendTrimData
    {
        public double dToFaceLength;
        public EReferenceFaceType EFaceType;
    }
}
