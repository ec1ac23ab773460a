/*
 * Kinds of moving object, numbered from GUARDIAN (0) to HERO (4).
 */
namespace OType
{
    public enum MoverType
    {
        GUARDIAN,
        MONSTER,
        GEAR,
		MILITIAMAN,
		HERO,		
    }
}
