/*
 * Defines the contract for a pluggable search engine: the host assigns runs and an analysis folder
 * and gets a UI element, while the engine reports imported peptide hits, exceptions and requests
 * to clear or run background work through observable streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Windows;

namespace Pritelio.Lcms.Search
{
    public interface ILcmsSearchEngine2 : ILcmsSearchEngineDescription
    {
        UIElement SearchUi { get; }
        IEnumerable<IRun> Runs { get; set; }
        IObservable<IEnumerable<IUntitledPeptideSearchHitWithExactRunName>> SearchResultsImported { get; }
        IObservable<ExceptionDescription> Exceptions { get; }
        IObservable<Unit> ClearIdentificationsRequests { get; }
        IObservable<BackgroundProcessingRequest> BackgroundProcessingRequests { get; }
        IObservable<Unit> CancelBackgroundProcessingRequests { get; }
        /// <summary>
        /// Settable, unlike the observables, so the host supplies this predicate for the engine to
        /// query.
        /// </summary>
        Func<bool> CanClearIdentifications { get; set; }
        bool WatersSpecific { get; }
        DirectoryInfo AnalysisFolder { get; set; }

        /// <summary>
        /// A one-way setter; the interface exposes no matching getter for the drift-time flag.
        /// </summary>
        void SetExperimentHasDriftTime(bool driftTimeExperiment);
    }
}
