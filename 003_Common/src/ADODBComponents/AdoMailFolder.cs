/*
 * Declares AdoMailFolder, whose methods are all private with empty bodies. Nothing outside the
 * class can call them, and it keeps no fields.
 */
namespace ADODBComponents
{
    public class AdoMailFolder
    {
        private void Clear()
        {
        }

        private void Create()
        {
        }

        private void Refresh()
        {
        }

        private void Rename()
        {
        }

        private void Remove()
        {
        }
        
        private void ExtractEmailsFromDomain()
        {
        }
        
        private void AllowMaximumNEmailsPerADomain()
        {
        }

        private void Sort()
        {
        }

        private void Filter()
        {
        }

        private void AddEmail()
        {
        }

        private void EditEmail()
        {
        }

        private void RemoveEmail()
        {
        }

        /// <summary>
        /// Union, Intersecxtion, Xor and Move ignore their arguments and return null.
        /// </summary>
        private Interfaces.iFolder Union(Interfaces.iFolder folder)
        {
            return null;
        }

        private Interfaces.iFolder Intersecxtion(Interfaces.iFolder folder1, Interfaces.iFolder folder2)
        {
            return null;
        }

        private Interfaces.iFolder Xor(Interfaces.iFolder folder1, Interfaces.iFolder folder2)
        {
            return null;
        }

        private Interfaces.iFolder Move(Interfaces.iFolder folder)
        {
            return null;
        }
    }
}
