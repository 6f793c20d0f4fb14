// Stand-in for Unity's UXML assets (VisualTreeAsset) and their loading through AssetDatabase: reads a UXML file from the project into a VisualElement tree.
using System;
using System.IO;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UIElements;

namespace UnityEngine.UIElements
{
    public partial class VisualTreeAsset : ScriptableObject
    {
        private XElement _root;

        internal static VisualTreeAsset FromFile(string file)
        {
            var asset = CreateInstance<VisualTreeAsset>();
            asset._root = XDocument.Load(file).Root;
            return asset;
        }

        /// <summary>Builds the UXML's elements as new children of target.</summary>
        public void CloneTree(VisualElement target)
        {
            foreach (var node in _root.Elements()) target.Add(Build(node));
        }

        public TemplateContainer Instantiate()
        {
            var container = new TemplateContainer();
            CloneTree(container);
            return container;
        }

        private static VisualElement Build(XElement node)
        {
            VisualElement e;
            switch (node.Name.LocalName)
            {
                case "Label": e = new Label(); break;
                case "Button": e = new Button(); break;
                case "TextField": e = new TextField(); break;
                case "ScrollView": e = new ScrollView(); break;
                default: e = new VisualElement(); break;
            }
            e.name = (string)node.Attribute("name");
            if (e is TextElement textElement) textElement.text = (string)node.Attribute("text");
            ApplyInlineStyle(e, (string)node.Attribute("style"));
            foreach (var child in node.Elements()) e.Add(Build(child));
            return e;
        }

        /// <summary>Reads the inline "height: 400px; display: none;" entries the stand-in lays out with.</summary>
        private static void ApplyInlineStyle(VisualElement e, string style)
        {
            if (string.IsNullOrEmpty(style)) return;
            foreach (var entry in style.Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                var pair = entry.Split(':');
                if (pair.Length != 2) continue;
                var key = pair[0].Trim();
                var value = pair[1].Trim();
                if (key == "display")
                    e.style.display = value == "none" ? DisplayStyle.None : DisplayStyle.Flex;
                else if (key == "height" && float.TryParse(value.Replace("px", ""), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var height))
                    e.style.height = height;
            }
        }
    }
}

namespace UnityEditor
{
    public static partial class AssetDatabase
    {
        /// <summary>
        /// The Unity project folder that "Assets/..." paths are relative to; the current directory
        /// unless set.
        /// </summary>
        public static string ProjectPath { get; set; } = Directory.GetCurrentDirectory();

        /// <summary>Loads a UXML file as a VisualTreeAsset; null when the file or type is unknown.</summary>
        public static T LoadAssetAtPath<T>(string assetPath) where T : UnityEngine.Object
        {
            var file = Path.Combine(ProjectPath, assetPath);
            if (typeof(T) != typeof(VisualTreeAsset) || !File.Exists(file)) return null;
            return VisualTreeAsset.FromFile(file) as T;
        }
    }
}
