using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace InverterConfig.Helpers
{
    /// <summary>
    /// Walks the WPF element trees.
    /// </summary>
    public static class TreeHelper
    {
        /// <summary>
        /// Gets the window that hosts the element, or null.
        /// </summary>
        /// <param name="child">An element inside a window</param>
        /// <returns>The hosting window</returns>
        public static Window GetParentWindow(DependencyObject child)
        {
            return Window.GetWindow(child);
        }

        /// <summary>
        /// Gets the direct children of an element: the logical ones for framework and content elements,
        /// otherwise the visual ones.
        /// </summary>
        /// <param name="parent">The element</param>
        /// <returns>Its child objects</returns>
        public static IEnumerable<DependencyObject> GetChildObjects(DependencyObject parent)
        {
            if (parent == null)
            {
                yield break;
            }

            if (parent is ContentElement || parent is FrameworkElement)
            {
                foreach (object child in LogicalTreeHelper.GetChildren(parent))
                {
                    var dependencyObject = child as DependencyObject;
                    if (dependencyObject != null)
                    {
                        yield return dependencyObject;
                    }
                }
            }
            else
            {
                int count = VisualTreeHelper.GetChildrenCount(parent);
                for (int i = 0; i < count; i++)
                {
                    yield return VisualTreeHelper.GetChild(parent, i);
                }
            }
        }

        /// <summary>
        /// Finds the nearest ancestor of the given type.
        /// </summary>
        /// <typeparam name="T">The ancestor's type</typeparam>
        /// <param name="child">The element to start from</param>
        /// <returns>The ancestor, or null if there is none</returns>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parent = GetParentObject(child);
            while (parent != null)
            {
                var found = parent as T;
                if (found != null)
                {
                    return found;
                }

                parent = GetParentObject(parent);
            }

            return null;
        }

        private static DependencyObject GetParentObject(DependencyObject child)
        {
            var contentElement = child as ContentElement;
            if (contentElement != null)
            {
                DependencyObject parent = ContentOperations.GetParent(contentElement);
                return parent ?? (contentElement as FrameworkContentElement)?.Parent;
            }

            var frameworkElement = child as FrameworkElement;
            if (frameworkElement != null && frameworkElement.Parent != null)
            {
                return frameworkElement.Parent;
            }

            return child is Visual ? VisualTreeHelper.GetParent(child) : null;
        }
    }
}
