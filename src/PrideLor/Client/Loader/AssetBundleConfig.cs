using System;
using System.Collections.Generic;
using System.IO;
using PrideLor.Client.Common;
using UnityEngine;

namespace PrideLor.Client.Loader
{
    /// <summary>
    /// The dependencies of asset bundles, read from a text file: one dependency a line,
    /// "asset, load order, type, dependency" separated by tabs. Per asset they are kept in groups by
    /// load order, lowest first.
    /// </summary>
    public class AssetBundleConfig
    {
        private Dictionary<string, SortedDictionary<int, List<DependencyAsset>>> m_Config = new Dictionary<string, SortedDictionary<int, List<DependencyAsset>>>();

        /// <summary>
        /// Reads the outside file, or the one inside the package when there is none outside.
        /// </summary>
        public void LoadConfig(string path, string inPath)
        {
            m_Config.Clear();
            string file = File.Exists(path) ? path : inPath;
            if (!File.Exists(file))
            {
                Debug.LogWarning("Asset bundle config not found, " + path);
                return;
            }

            foreach (string line in File.ReadAllLines(file))
            {
                string[] fields = line.Split('\t');
                int order;
                AssetBundleType type;
                if (line.StartsWith("#") || fields.Length < 4 || !int.TryParse(fields[1], out order) || !Enum.TryParse(fields[2], out type))
                {
                    continue;
                }

                SortedDictionary<int, List<DependencyAsset>> assets;
                if (!m_Config.TryGetValue(fields[0], out assets))
                {
                    assets = new SortedDictionary<int, List<DependencyAsset>>();
                    m_Config.Add(fields[0], assets);
                }
                List<DependencyAsset> group;
                if (!assets.TryGetValue(order, out group))
                {
                    group = new List<DependencyAsset>();
                    assets.Add(order, group);
                }
                DependencyAsset dasset = new DependencyAsset();
                dasset.AssetType = type;
                dasset.AssetName = fields[3].Trim();
                group.Add(dasset);
            }
        }

        /// <summary>
        /// The asset's dependencies by load order, or null for an asset with none.
        /// </summary>
        public SortedDictionary<int, List<DependencyAsset>> GetConfig(string assetName)
        {
            SortedDictionary<int, List<DependencyAsset>> assets;
            m_Config.TryGetValue(assetName, out assets);
            return assets;
        }

        /// <summary>
        /// Only the dependencies of one type, or null when there are none.
        /// </summary>
        public SortedDictionary<int, List<DependencyAsset>> GetConfig(string assetName, AssetBundleType type)
        {
            SortedDictionary<int, List<DependencyAsset>> assets = GetConfig(assetName);
            if (assets == null)
            {
                return null;
            }

            SortedDictionary<int, List<DependencyAsset>> result = null;
            foreach (KeyValuePair<int, List<DependencyAsset>> kvp in assets)
            {
                List<DependencyAsset> group = kvp.Value.FindAll(d => d.AssetType == type);
                if (group.Count > 0)
                {
                    if (result == null)
                    {
                        result = new SortedDictionary<int, List<DependencyAsset>>();
                    }
                    result.Add(kvp.Key, group);
                }
            }
            return result;
        }
    }
}
