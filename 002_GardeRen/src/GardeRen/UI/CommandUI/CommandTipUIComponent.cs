/*
 * Declares an empty class with no members in the command UI namespace.
 */
namespace GardeRen.UI.CommandUI
{
    public class CommandTipUIComponent
    {

    }
}
