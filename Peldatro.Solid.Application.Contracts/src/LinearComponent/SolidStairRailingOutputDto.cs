namespace Peldatro.Solid.Application.Contracts.Dtos.LinearComponent
{
    /// <summary>
    /// 楼梯栏杆输出类
    /// </summary>
    public class SolidStairRailingOutputDto: SolidRailingOutputDto
    {
       
    }
}
