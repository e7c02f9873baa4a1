/*
 * One entry of the list that IRoleAppService.GetRolePermissons returns: a category code paired
 * with a module code.
 */
namespace Peldatro.User.Application.Contracts.Dtos
{
    public class PermissonDto
    {
        public string CategoryCode { get; set; }


        public string ModuleCode { get; set; }
    }
}
