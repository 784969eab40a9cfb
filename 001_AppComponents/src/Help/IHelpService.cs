/*
 * Shows help either in general or for a given help id; providers supply help tags as plain
 * objects.
 */
using System.Collections.Generic;

namespace AppComponents.Help
{
    public interface IHelpService
    {
        void Show();
        void Show(object helpId);
    }
    public interface IHelpTagProvider
    {
        IEnumerable<object> GetHelpTags();
    }
}
