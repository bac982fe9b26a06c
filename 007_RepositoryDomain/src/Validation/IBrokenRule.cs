/*
 * Describes one failed validation rule: its schema location, its error message, and whether and
 * how it renders for a culture.
 */
using System.Globalization;

namespace Repository.Domain.Validation
{
    public interface IBrokenRule
    {
        string SchemaPath { get; }

        string ErrorText { get; }

        bool IsLocalizable { get; }

        string GetLocalizedErrorText( CultureInfo cultureInfo );

        object AsLocalizedObject( CultureInfo cultureInfo = null );
    }
}
