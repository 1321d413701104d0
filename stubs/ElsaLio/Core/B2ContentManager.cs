// Stands in for the ElsaLio engine, which is not available: a small working replacement on MonoGame.
using System;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using ElsaLio.Graphics;

namespace ElsaLio.Core
{
    /// <summary>
    /// Loads from Content/ and caches by asset name until Unload:
    /// an asset with an .xnb goes through MonoGame's reader (fonts); a Texture2D comes from a .png,
    /// or is the shared Placeholder when the content holds none; a video clip and an animation come
    /// from small text placeholders (.clip: duration in seconds; .anim: frame count and frames per
    /// second); anything else is XML read with XmlSerializer.
    /// </summary>
    public class B2ContentManager : ContentManager
    {
        /// <summary>
        /// The blank texture given for missing art (a white pixel, Tag "placeholder"); objects
        /// holding it draw only an outline.
        /// </summary>
        internal readonly Texture2D Placeholder;

        private GraphicsDevice _device;

        internal B2ContentManager(IServiceProvider services, string rootDirectory, GraphicsDevice device)
            : base(services, rootDirectory)
        {
            _device = device;
            Placeholder = new Texture2D(device, 1, 1);
            Placeholder.SetData(new Color[] { Color.White });
            Placeholder.Tag = "placeholder";
        }

        public override T Load<T>(string assetName)
        {
            object asset;
            if (LoadedAssets.TryGetValue(assetName, out asset) && asset is T)
                return (T)asset;

            string path = Path.Combine(AppContext.BaseDirectory, RootDirectory, assetName);

            if (File.Exists(path + ".xnb"))
                return base.Load<T>(assetName);

            if (typeof(T) == typeof(Texture2D))
            {
                if (File.Exists(path + ".png"))
                    asset = Texture2D.FromFile(_device, path + ".png", DefaultColorProcessors.PremultiplyAlpha);
                else
                    asset = Placeholder;
            }
            else if (typeof(T) == typeof(B2Clip))
            {
                double[] numbers = ReadNumbers(path + ".clip", assetName);
                asset = new B2Clip(TimeSpan.FromSeconds(numbers[0]));
            }
            else if (typeof(T) == typeof(B2Animation))
            {
                double[] numbers = ReadNumbers(path + ".anim", assetName);
                asset = new B2Animation((int)numbers[0], numbers[1]);
            }
            else
            {
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                asset = serializer.Deserialize(new StringReader(ReadText(path + ".xml", assetName)));
            }

            LoadedAssets[assetName] = asset;
            return (T)asset;
        }

        private double[] ReadNumbers(string file, string assetName)
        {
            string[] parts = ReadText(file, assetName).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            double[] numbers = new double[parts.Length];
            for (int i = 0; i < parts.Length; i++)
                numbers[i] = double.Parse(parts[i], CultureInfo.InvariantCulture);
            return numbers;
        }

        private string ReadText(string file, string assetName)
        {
            if (!File.Exists(file))
                throw new ContentLoadException("The content file was not found: " + file + " (asset " + assetName + ")");
            return File.ReadAllText(file);
        }
    }
}
