/*
 * Names the three medals that medal records refer to.
 */
namespace TAGWData.Medals
{
    public enum MedalID 
    {
        EmployeeEconomist,
        EmployeeOfTheMonth,
        TechnicianSpecialist
    }
}
