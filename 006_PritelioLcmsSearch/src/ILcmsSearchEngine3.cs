using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Threading;
using System.Windows;

namespace Pritelio.Lcms.Search
{
    /// <summary>The LCMS search engine interface enables searching and visualization of
    /// peptide search hits.</summary>
    public interface ILcmsSearchEngine3 : ILcmsSearchEngineDescription
    {
        /// <summary>
        /// Settings panel that the host displays; its selections come back through GetParameters.
        /// </summary>
        UIElement SearchUi { get; }
        bool ShowSearchIdentificationsUi { get; set; }
        IEnumerable<IRun> Runs { get; set; }
        /// <summary>
        /// Each imported hit carries an exact run name, which ties it to one of the runs.
        /// </summary>
        IObservable<IEnumerable<IUntitledPeptideSearchHitWithExactRunName>> SearchResultsImported { get; }
        IObservable<ExceptionDescription> Exceptions { get; }
        IObservable<Unit> ClearIdentificationsRequests { get; }
        IObservable<BackgroundProcessingRequest> BackgroundProcessingRequests { get; }
        IObservable<Unit> CancelBackgroundProcessingRequests { get; }
        /// <summary>
        /// Set by the host, so the engine can ask before it raises a clear request whether clearing
        /// is allowed.
        /// </summary>
        Func<bool> CanClearIdentifications { get; set; }
        bool WatersSpecific { get; }
        /// <summary>
        /// Settable by the host, so the engine reads the folder when needed rather than keeping an
        /// early copy.
        /// </summary>
        DirectoryInfo AnalysisFolder { get; set; }

        /// <summary>
        /// Lets the host say whether the experiment has drift time, so the engine can adapt its
        /// parameters.
        /// </summary>
        void SetExperimentHasDriftTime(bool driftTimeExperiment);

        /// <summary>returns the search parameters that the user selected in the parameter panel.</summary>
        object GetParameters();

        /// <summary>indicates whether the parameters are valid or not.</summary>
        IObservable<bool> ParametersAreValid { get; }

        /// <summary>
        /// dispatched transiently to update the progress bar.
        /// </summary>
        IObservable<SearchProgressDescription> SearchProgress { get; }

        /// <summary>Performs the actual search.
        /// </summary>
        /// <param name="runs">the runs to search.</param>
        /// <param name="parameters">the parameters to search with.</param>
        /// <param name="token">cancels the search.</param>
        /// <returns>Returns the search results.</returns>
        IEnumerable<IUntitledPeptideSearchHitWithExactRunName> PerformSearch(
            IEnumerable<IRun> runs,
            object parameters,
            CancellationToken token);
    }
}
