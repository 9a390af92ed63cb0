
/*
 * Declares a Button subclass that adds no behavior of its own.
 */
namespace DesktopAgents.UI
{
   public class RadioOptionChoice : Button
   {
      /// <summary>
      /// Both arguments go straight to Button's constructor.
      /// </summary>
      public RadioOptionChoice(int id, string label) : base(id, label)
      {

      }
   }
}
