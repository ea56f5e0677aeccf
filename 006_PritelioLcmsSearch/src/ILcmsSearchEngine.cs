/*
 * Defines what a search engine plugin offers its host: a UI element, settable inputs such as runs,
 * precursors and spectra, parameter load, save and validity, and a synchronous search taking runs,
 * parameters and a cancellation token. Traffic back to the host goes through observables for
 * imported results, exceptions, progress, clear-identification requests, and background processing
 * start and cancel requests. ILcmsSearchEngine13 extends ILcmsSearchEngineDescription, so every
 * engine also exposes a name, version and identifier.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Threading;
using System.Windows;

// ReSharper disable once CheckNamespace
namespace Pritelio.Lcms.Search
{
    public interface ILcmsSearchEngine13 : ILcmsSearchEngineDescription
    {
        UIElement SearchUi { get; }

        bool ShowSearchIdentificationsUi { get; set; }

        IEnumerable<IRun> Runs { get; set; }

        IEnumerable<IPeptideSearchDescription> PeptideSearches { get; set; }

        IObservable<ISearchResults> SearchResultsImported { get; }

        IObservable<ExceptionDescription> Exceptions { get; }

        IObservable<IPeptideSearchDescription> ClearIdentificationsRequests { get; }

        IObservable<BackgroundProcessingRequest> BackgroundProcessingRequests { get; }

        IObservable<Unit> CancelBackgroundProcessingRequests { get; }

        /// <summary>
        /// A delegate rather than a bool, so the host supplies a check that is evaluated each time
        /// it is invoked instead of a fixed value.
        /// </summary>
        Func<bool> CanClearIdentifications { get; set; }

        bool WatersSpecific { get; }

        System.IO.DirectoryInfo AnalysisFolder { get; set; }

        IRecordPluginUsageData UsageDataRecorder { get; set; }

        object GetParameters();

        void SaveParameters();

        void LoadParameters(bool experimentHasDriftTime);

        IObservable<bool> ParametersAreValid { get; }

        IObservable<SearchProgressDescription> SearchProgress { get; }

        ISearchResults PerformSearch(IEnumerable<IRun> runs, object parameters, CancellationToken token);

        IEnumerable<IPrecursorToIdentify> PrecursorsToIdentify { get; set; }

        ISearchableSpectrumCollection SearchableSpectra { get; set; }
    }

    public interface ILcmsSearchEngineDescription
    {
        string Name { get; }

        string Version { get; }

        string Identifier { get; }
    }
}
