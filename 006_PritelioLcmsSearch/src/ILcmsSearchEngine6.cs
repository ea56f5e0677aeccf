using System.IO;

namespace Pritelio.Lcms.Search
{
    /// <summary>
    /// Version 6 of the search-engine contract: it saves and loads its parameters and takes the
    /// precursors to identify.
    /// </summary>
    public interface ILcmsSearchEngine6 : ILcmsSearchEngineDescription
    {
        /// <summary>
        /// This UI may or may not have any fields, but it will always
        /// be not null.
        /// </summary>
        System.Windows.UIElement SearchUi { get;}

        /// <summary>
        /// True if the view and view model should perform or produce
        /// identification browsing (searching) capabilities, such as
        /// read in mzML and mzId files and browse them (show runs, precursors, MS2 spectra, sequences, and fragments).
        /// </summary>
        bool ShowSearchIdentificationsUi { get; set; }

        /// <summary>
        /// Simple enumeration of Runs (machine data files) that the user has selected
        /// for analysis.
        /// </summary>
        System.Collections.Generic.IEnumerable<IRun> Runs { get; set;}

        /// <summary>
        /// Each notification carries a whole batch of hits, not one hit per value.
        /// </summary>
        System.IObservable<System.Collections.Generic.IEnumerable<IUntitledPeptideSearchHitWithExactRunName>> SearchResultsImported { get;}

        System.IObservable<ExceptionDescription> Exceptions { get; }

        /// <summary>
        /// Each Unit value asks the host to clear identifications; CanClearIdentifications decides
        /// whether that is allowed.
        /// </summary>
        System.IObservable<System.Reactive.Unit> ClearIdentificationsRequests { get; }

        /// <summary>
        /// BackgroundProcessingRequests produce unit result values and may produce an exception result.
        /// </summary>
        System.IObservable<BackgroundProcessingRequest> BackgroundProcessingRequests { get;}

        /// <summary>
        /// Will cause the background task to halt and any background output to stop. Otherwise
        /// the background processing will halt when all background processing has completed.
        /// </summary>
        System.IObservable<System.Reactive.Unit> CancelBackgroundProcessingRequests { get;}

        /// <summary>
        /// Settable by the host so the host's own rule decides whether clearing is allowed.
        /// </summary>
        System.Func<bool> CanClearIdentifications { get; set;}
 
        /// <summary>
        /// Some parts of the UI are different for Waters data (e.g. MZ13C, HEPES)
        /// </summary>
        bool WatersSpecific { get; }

        System.IO.DirectoryInfo AnalysisFolder { get; set; }

        /// <summary>
        /// Returns all the settings that the User might type into the search
        /// user interface.
        /// </summary>
        object GetParameters();

        /// <summary>
        /// SaveParameters and LoadParameters persist the settings that GetParameters returns.
        /// </summary>
        void SaveParameters();

        /// <summary>
        /// Drift-time settings depend on whether the experiment has drift time, so that flag comes
        /// in at load time.
        /// </summary>
        void LoadParameters(bool experimentHasDriftTime);

        /// <summary>
        /// Publishes whether or not the parameter criteria in the SearchUI are valid.
        /// </summary>
        System.IObservable<bool> ParametersAreValid { get; }

        /// <summary>
        /// Search Progress values should be between 0 and 1 inclusive, but
        /// outside observers should be able to deal with super small or super
        /// big values.
        /// </summary>
        System.IObservable<SearchProgressDescription> SearchProgress { get;}

        /// <summary>
        /// All the runs in this search should use the same
        /// exact search criteria.
        /// </summary>
        System.Collections.Generic.IEnumerable<IUntitledPeptideSearchHitWithExactRunName> PerformSearch(System.Collections.Generic.IEnumerable<IRun> runs, object parameters, System.Threading.CancellationToken token);

        /// <summary>
        /// Settable so the host can hand over the precursors before a search runs.
        /// </summary>
        System.Collections.Generic.IEnumerable<IPrecursorToIdentify> PrecursorsToIdentify { get; set;}
    }
}
