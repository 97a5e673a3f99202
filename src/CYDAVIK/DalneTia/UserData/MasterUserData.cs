using System;
using System.Collections.Generic;
using Core.Localization.LinguaFranca.Runtime;
using CYDAVIK.DalneTia.Client.Endpoints;
using CYDAVIK.WebServices.V1;

namespace CYDAVIK.DalneTia.UserData
{
    /// <summary>
    /// The signed-in parent's data.
    /// </summary>
    public class MasterUserData
    {
        /// <summary>
        /// The parent's children, once known; null until then.
        /// </summary>
        public ChildrenInfoData GetChildrenInfoData { get; private set; }

        /// <summary>
        /// The language the parent chose for the parent dashboard.
        /// </summary>
        public Language SelectedParentLangauge
        {
            get { return TranslationManager.instance.currentLanguage_parent_dashboard; }
        }

        /// <summary>
        /// Asks the server whether the password is the parent's.
        /// </summary>
        public void ValidatePassword(string password, Action<Models.Parent.ValidatePassword> onValidated, Action<IEndpointError> onError)
        {
            Parent.ValidatePassword(password, onValidated, onError);
        }
    }

    public class ChildrenInfoData
    {
        /// <summary>
        /// The children's ids.
        /// </summary>
        public List<string> children = new List<string>();
    }
}
