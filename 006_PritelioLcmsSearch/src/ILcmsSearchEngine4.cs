namespace Pritelio.Lcms.Search {

  using System;
  using System.Collections.Generic;
  using System.IO;
  using System.Reactive;
  using System.Threading;
  using Pritelio;
  using System.Windows;

  public interface ILcmsSearchEngine4 : ILcmsSearchEngineDescription {

    UIElement SearchUi { get; }

    bool ShowSearchIdentificationsUi { get; set; }

    IEnumerable<IRun> Runs { get; set; }

    IObservable<IEnumerable<IUntitledPeptideSearchHitWithExactRunName>> SearchResultsImported { get; }

    void SetExperimentHasDriftTime(bool driftTimeExperiment);

    // returns ParametersDescription, should throw detailed exception if parameters are invalid, can never return null
    object GetParameters();

    /// <summary>
    /// Pushes validity changes as the settings screen is edited, unlike GetParameters, which is
    /// called on demand.
    /// </summary>
    IObservable<bool> ParametersAreValid { get; }

    IObservable<ExceptionDescription> Exceptions { get; }

    IObservable<Unit> ClearIdentificationsRequests { get; }

    IObservable<BackgroundProcessingRequest> BackgroundProcessingRequests { get; } // signals that there is background processing, but can hand off requests after (run search, create session from results)

    IObservable<SearchProgressDescription> SearchProgress { get; } // in native thread

    IObservable<Unit> CancelBackgroundProcessingRequests { get; }

    /// <summary>
    /// The token is the only cancellation path this signature offers, so a long search should check
    /// it between runs.
    /// </summary>
    IEnumerable<IUntitledPeptideSearchHitWithExactRunName> PerformSearch(IEnumerable<IRun> runs, object parameters, CancellationToken token); // in native thread

    /// <summary>
    /// A delegate rather than a flag, so the engine can ask whether clearing is allowed at the
    /// moment it needs to, not only when the value was set.
    /// </summary>
    Func<bool> CanClearIdentifications { get; set; }

    bool WatersSpecific { get; }

    DirectoryInfo AnalysisFolder { get; set; }
  }
}
