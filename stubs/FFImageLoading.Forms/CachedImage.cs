// Stand-in for FFImageLoading.Forms.CachedImage (Xamarin.FFImageLoading.Forms).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// A view that loads its Source off the main thread: a stream source's delegate is run and the
    /// bytes are kept in a memory cache under the CacheKeyFactory key unless CacheType is None.
    /// The text screen draws no image, so the placeholders are only kept.
    /// </summary>
    public class CachedImage : View
    {
        /// <summary>
        /// Unlike FFImageLoading, whose memory cache evicts entries and which also caches on disk,
        /// this stub keeps every loaded image in one static dictionary shared by all views for the
        /// whole process and never evicts any of them.
        /// </summary>
        private static readonly Dictionary<string, byte[]> MemoryCache = new Dictionary<string, byte[]>();
        /// <summary>Like the library's scheduler, only a few loads run at once.</summary>
        private static readonly SemaphoreSlim Loads = new SemaphoreSlim(2);

        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(CachedImage), null, propertyChanged: OnSourceChanged);
        public static readonly BindableProperty ErrorPlaceholderProperty = BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage), null);
        public static readonly BindableProperty LoadingPlaceholderProperty = BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage), null);
        public static readonly BindableProperty CacheTypeProperty = BindableProperty.Create(nameof(CacheType), typeof(CacheType?), typeof(CachedImage), null);
        public static readonly BindableProperty CacheKeyFactoryProperty = BindableProperty.Create(nameof(CacheKeyFactory), typeof(ICacheKeyFactory), typeof(CachedImage), null);
        public static readonly BindableProperty InvalidateLayoutAfterLoadedProperty = BindableProperty.Create(nameof(InvalidateLayoutAfterLoaded), typeof(bool), typeof(CachedImage), false);
        public static readonly BindableProperty AspectProperty = BindableProperty.Create(nameof(Aspect), typeof(Aspect), typeof(CachedImage), Aspect.AspectFit);
        public static readonly BindableProperty TransformationsProperty = BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage), null, defaultValueCreator: b => new List<ITransformation>());

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public ImageSource ErrorPlaceholder { get => (ImageSource)GetValue(ErrorPlaceholderProperty); set => SetValue(ErrorPlaceholderProperty, value); }
        public ImageSource LoadingPlaceholder { get => (ImageSource)GetValue(LoadingPlaceholderProperty); set => SetValue(LoadingPlaceholderProperty, value); }
        public CacheType? CacheType { get => (CacheType?)GetValue(CacheTypeProperty); set => SetValue(CacheTypeProperty, value); }
        public ICacheKeyFactory CacheKeyFactory { get => (ICacheKeyFactory)GetValue(CacheKeyFactoryProperty); set => SetValue(CacheKeyFactoryProperty, value); }
        public bool InvalidateLayoutAfterLoaded { get => (bool)GetValue(InvalidateLayoutAfterLoadedProperty); set => SetValue(InvalidateLayoutAfterLoadedProperty, value); }
        public Aspect Aspect { get => (Aspect)GetValue(AspectProperty); set => SetValue(AspectProperty, value); }
        /// <summary>
        /// The library applies these transformations and draws the image using Aspect, while this
        /// stub only stores both values.
        /// </summary>
        public List<ITransformation> Transformations { get => (List<ITransformation>)GetValue(TransformationsProperty); set => SetValue(TransformationsProperty, value); }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Source != null)
                SetInheritedBindingContext(Source, BindingContext);
        }

        private static void OnSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var image = (CachedImage)bindable;
            if (oldValue is ImageSource oldSource)
                oldSource.PropertyChanged -= image.OnSourcePropertyChanged;
            if (newValue is ImageSource newSource)
            {
                SetInheritedBindingContext(newSource, image.BindingContext);
                newSource.PropertyChanged += image.OnSourcePropertyChanged;
            }
            image.Load();
        }

        /// <summary>A stream source that swaps its delegate (e.g. a new id) is loaded again.</summary>
        private void OnSourcePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == StreamImageSource.StreamProperty.PropertyName)
                Load();
        }

        private async void Load()
        {
            var source = Source;
            if (source == null)
            {
                return;
            }
            string key = CacheType == global::FFImageLoading.Cache.CacheType.None ? null : CacheKeyFactory?.GetKey(source, BindingContext);
            byte[] bytes = null;
            try
            {
                lock (MemoryCache)
                    if (key != null)
                        MemoryCache.TryGetValue(key, out bytes);
                if (bytes == null)
                {
                    await Loads.WaitAsync();
                    try
                    {
                        bytes = await Task.Run(() => ReadAsync(source));
                    }
                    finally
                    {
                        Loads.Release();
                    }
                }
            }
            catch (Exception)
            {
                // A failed load is dropped silently here, while the library raises its Error
                // event; this stub has neither an Error nor a Success event.
                bytes = null;
            }
            if (bytes == null || bytes.Length == 0)
                return;
            if (key != null)
                lock (MemoryCache)
                    MemoryCache[key] = bytes;
            if (InvalidateLayoutAfterLoaded)
                InvalidateMeasure();
        }

        private static async Task<byte[]> ReadAsync(ImageSource source)
        {
            switch (source)
            {
                case StreamImageSource streamSource when streamSource.Stream != null:
                    using (var stream = await streamSource.Stream(CancellationToken.None))
                    using (var ms = new MemoryStream())
                    {
                        if (stream == null)
                            return null;
                        await stream.CopyToAsync(ms);
                        return ms.ToArray();
                    }
                case FileImageSource fileSource when File.Exists(fileSource.File):
                    return await File.ReadAllBytesAsync(fileSource.File);
                // A UriImageSource loads nothing in this stub, while the library downloads URI
                // sources.
                default:
                    return null;
            }
        }
    }
}
