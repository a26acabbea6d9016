/*
 * Logging event id constants, one per component, each formed as the shared base 25000 plus a fixed
 * offset, so changing the base shifts every id together.
 */
namespace Par.DalneTo.TerminalComponents
{
   static class LogEventIds
   {
      public const int LogEventIdBase = 25000;

      /// <summary>
      /// AwsClientFacade uses the base itself, 25000; the last, StartStopManager, is 25230.
      /// </summary>
      public const int AwsClientFacade                = LogEventIdBase +    0;
      public const int AwsClientProvider              = LogEventIdBase +   20;
      public const int AwsCredentialsRefresher        = LogEventIdBase +   30;
      public const int ConfigurationRefreshManager    = LogEventIdBase +   40;
      public const int DataFeedConfigurationRefresher = LogEventIdBase +   50;
      public const int ExternalConfigurationProvider  = LogEventIdBase +   60;
      public const int FeatureFlagRefresher           = LogEventIdBase +   70;
      public const int NonOrderDataPopulator          = LogEventIdBase +   80;
      /// <summary>
      /// From NonOrderDataPopulator at 80 this steps to 100; offsets rise by 10 or 20 down the
      /// list, so no two ids match, and a new constant needs an offset not yet taken.
      /// </summary>
      public const int NonOrderDataPublisher          = LogEventIdBase +  100;
      public const int OrderDataFeedPublisher         = LogEventIdBase +  110;
      public const int OrderDataPopulator             = LogEventIdBase +  120;
      public const int OrderDataPublisher             = LogEventIdBase +  140;
      public const int OutboxPopulationManager        = LogEventIdBase +  150;
      public const int OutboxPublicationManager       = LogEventIdBase +  160;
      public const int OutboxPurger                   = LogEventIdBase +  180;
      public const int OutboxService                  = LogEventIdBase +  190;
      public const int SchemaMigrator                 = LogEventIdBase +  210;
      public const int StartStopManager               = LogEventIdBase +  230;
   }
}
