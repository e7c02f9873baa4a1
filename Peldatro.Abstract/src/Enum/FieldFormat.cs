/*
 * Field value formats; String is 0, the default for FieldAttribute.Format.
 */
namespace Peldatro.Abstract.Enum
{
    public enum FieldFormat
    {
        //默认格式，用Max和Min描述点数
        String,
        //平方米
        SQM,
        Ratio
    }
}
