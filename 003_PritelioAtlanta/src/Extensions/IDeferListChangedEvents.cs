/*
 * Receives item property and collection change notices that a collection hands over instead of
 * raising them, and is disposable.
 */
using System;
using System.ComponentModel;

namespace Pritelio.Atlanta.Extensions
{
    public interface IDeferListChangedEvents : IDisposable
    {
        void DeferItemPropertyChanged(PropertyChangedEventArgs e);
        void DeferCollectionChanged();
    }
}
