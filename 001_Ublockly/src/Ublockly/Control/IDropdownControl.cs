/*
 * Supplies a field's dropdown entries as string pairs for a given Logic.
 */
using System.Collections.Generic;

namespace Ublockly.Control
{
    public interface IDropdownControl
    {
        Dictionary<string, string> GetDropdownMenu(string fieldName, Logic logic);
    }
}
