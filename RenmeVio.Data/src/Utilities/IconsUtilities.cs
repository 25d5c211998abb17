/*
 * Copies an Icon view object onto an Icons data record and sets DateEdit to the current UTC time.
 */
using System;
using RenmeVio.LORRAVAN;
using RenmeVio.Core;

namespace RenmeVio.Data.Utilities
{
    public static class IconsUtilities
    {
        public static void FillData(Icon aIcon, ref Icons ico, Users aUser)
        {
            
            DateTime now = DateTime.UtcNow;
            ico.DateCreate = aIcon.DateCreate;
            ico.DateEdit = now;

            ico.ObjectID = aIcon.Id;
            ico.IconName = aIcon.Name;
            ico.IconShared = aIcon.IsShared;
            if (aUser != null)
            {
                ico.UserCreate = aUser.ObjectID;
            }
            // The image bytes are copied only when a bitmap exists, so an icon without one leaves
            // the record's IconIcon unchanged.
            if (aIcon.BitmapImage != null)
            {
                ico.IconIcon = aIcon.ImageData;
            }
        }
    }
}
