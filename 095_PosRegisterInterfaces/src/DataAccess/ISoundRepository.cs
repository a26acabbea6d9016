/*
 * Declares storage of Sound records: add one, clear all, fetch by integer id.
 */
namespace Pos.Register.Interfaces.DataAccess
{
   public interface ISoundRepository
   {
      void AddSound(Sound sound);
      void ClearSounds();
      Sound GetSound(int id);
   }
}
