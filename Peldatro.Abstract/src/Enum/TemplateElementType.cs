/*
 * Kinds of template element: key text, value text and image, numbered from one.
 */
namespace Peldatro.Abstract.Enum
{
    /// <summary>
    /// 模板要素类型
    /// </summary>
    public enum TemplateElementType
    {
        [Named("键文本")]
        KeyText = 1,


        [Named("值文本")]
        ValueText = 2,


        [Named("图片")]
        Image = 3

    }
}
