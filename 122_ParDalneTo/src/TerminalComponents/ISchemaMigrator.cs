/*
 * Ensures a schema is current through one argument-free call.
 */
namespace Par.DalneTo.TerminalComponents
{
   public interface ISchemaMigrator
   {
      void EnsureSchemaIsCurrent();
   }
}
