/*
 * Copies a Banner view object onto a Banners data record passed by ref, setting the edit time to
 * the current UTC time and recording the acting user when one is given.
 */
using System;
using RenmeVio.LORRAVAN;
using RenmeVio.Data.Utilities;
using RenmeVio.Core;

namespace RenmeVio.Data.Utilities
{
    public static class BannersUtilities
    {

        public static void FillData(Banner aBanner, ref Banners ban, Users aUser)
        {
            DateTime now = DateTime.UtcNow;
            
            ban.BannersCaption = aBanner.ToolTip;

            ban.BannersDisplayTime = aBanner.DisplaySeconds;
            // Missing image data is generated on the banner itself before copying, so this call
            // also changes aBanner.
            if (aBanner.ImageData == null)
            {
                aBanner.GenerateData();
            }
            ban.BannersImage = aBanner.ImageData;
            ban.BannersURL = aBanner.Url;

            ban.DateCreate = aBanner.DateCreate;
            ban.DateEdit = now;

            ban.ObjectID = aBanner.Id;

            ban.BannersOrder = aBanner.Order;

            // With a null location or a null user, the record keeps its earlier location id and
            // user fields.
            if (aBanner.Location != null)
            {
                ban.BannersLocationID = aBanner.Location.Id;
            }

            if (aUser != null)
            {
                ban.UserCreate = aUser.ObjectID;
                ban.UserEdit = aUser.ObjectID;
            }

            ban.BannersDateStart = aBanner.DateStart;
            ban.BannersDateStop = aBanner.DateEnd;
        }

        
    }
}
