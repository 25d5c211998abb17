/*
 * Checks core library behaviour through direct calls: link templates for contact addresses,
 * correction and classification of address-bar text, selection on the favorites tree, and moving
 * and finding labels in the label tree. Each test builds its own objects, except that the link
 * templates come from LinkTemplatesManager's static set. The assertions pin down exact output
 * strings, so a change to a template or to the URL correction shows up here first.
 */
using System;
using RenmeVio.Core;
using RenmeVio.Tools.IntegrationUtilities;
using Xunit;

namespace RenmeVio.Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Looks up the template for a kind and fills it with the arguments in order. The e-mail
        /// kinds take address, subject and body; the chat and call kinds take one address or name.
        /// </summary>
        static string Link(LinkTemplateEnum kind, params string[] args)
        {
            return LinkTemplatesManager.GetLinkTemplateByEnum(kind).GenerateLink(args);
        }

        [Fact]
        public void ContactLinksAreMadeFromTheImportersArgumentsAndRecognisedBack()
        {
            // The arguments go into the link as given, with no escaping. The body "%0aSent" stays
            // percent-encoded, and an empty subject still leaves "subject=" in the link.
            Assert.Equal("mailto:a@b.example?subject=&body=%0aSent", Link(LinkTemplateEnum.Email, "a@b.example", "", "%0aSent"));
            Assert.Equal("https://mail.google.com/mail/?view=cm&fs=1&to=a@b.example&su=&body=x", Link(LinkTemplateEnum.GoogleMail, "a@b.example", "", "x"));
            Assert.Equal("gtalk:chat?jid=a@b.example", Link(LinkTemplateEnum.GTalkChat, "a@b.example"));
            Assert.Equal("gtalk:call?jid=a@b.example", Link(LinkTemplateEnum.GTalkImCall, "a@b.example"));
            Assert.Equal("skype:bob?chat", Link(LinkTemplateEnum.SkypeChat, "bob"));
            Assert.Equal("skype:+4912345?call", Link(LinkTemplateEnum.SkypeCall, "+4912345"));

            // Every template must recognise its own output. A link made from one address and two
            // empty strings is matched back to the same template instance, while text that no
            // template produces matches none.
            foreach (LinkTemplate t in LinkTemplatesManager.AllTemplates)
            {
                string link = t.GenerateLink(new[] { "bob@b.example", "", "" });
                Assert.Same(t, LinkTemplatesManager.FindExactMatch(link));
            }
            Assert.Null(LinkTemplatesManager.FindExactMatch("two words"));
            // A bare address being typed picks e-mail, which turns it into a link once.
            LinkTemplate email = LinkTemplatesManager.FindMostAppropriate("john@example.com");
            // The bare address needs the template applied, but the mailto link made from it does
            // not, so typing on after the link is made does not wrap it a second time.
            Assert.True(email.IsApplyTemplateRequired("john@example.com"));
            string mailto = email.GenerateLink(new[] { "john@example.com", "", "" });
            Assert.Equal("mailto:john@example.com?subject=&body=", mailto);
            Assert.False(email.IsApplyTemplateRequired(mailto));
            // An http address goes to the none template rather than being taken for a contact
            // link.
            Assert.Same(LinkTemplatesManager.GetLinkTemplateByEnum(LinkTemplateEnum.LinkTemplateNone), LinkTemplatesManager.FindMostAppropriate("http://www.example.com/a"));
        }

        [Fact]
        public void AddressBarTextIsCorrectedAndTellsAddressesFromSearches()
        {
            Assert.Equal("http://www.example.com", UrlUtility.SimpleUrlCorrection("  www.example.com "));
            Assert.Equal("mailto:a@b.example", UrlUtility.SimpleUrlCorrection("mailto:a@b.example"));
            Assert.Equal("\"C:\\Program Files\\x\"", UrlUtility.SimpleUrlCorrection("\"C:\\Program Files\\x\""));
            Assert.Equal("", UrlUtility.SimpleUrlCorrection(null));
            // Text that does not look like an address, whether one word or several, is only
            // trimmed, so it can be sent as a search.
            Assert.Equal("cats", UrlUtility.SimpleUrlCorrection(" cats "));
            Assert.Equal("two words", UrlUtility.SimpleUrlCorrection("two words"));
            // IsUrlCorrectDummy accepts a host with a path and query, and a link with a non-http
            // scheme. It rejects a single word and text containing a blank. IsUrlCorrect is
            // stricter and rejects the mailto link.
            Assert.True(UrlUtility.IsUrlCorrectDummy("www.example.com/search?q=TEST"));
            Assert.True(UrlUtility.IsUrlCorrectDummy("skype:bob?call"));
            Assert.False(UrlUtility.IsUrlCorrectDummy("cats"));
            Assert.False(UrlUtility.IsUrlCorrectDummy("two words.com"));
            Assert.True(UrlUtility.IsUrlCorrect("https://www.example.com/"));
            Assert.False(UrlUtility.IsUrlCorrect("mailto:a@b.example"));
        }

        [Fact]
        public void FavoriteSelectionRisesToItsParentAndSourceAndFallsToChildren()
        {
            // A folder is a favorite with an empty address. Its IsSelected and that of the source
            // are nullable, and they read null while only some children are selected.
            var folder = new Favorite("News", "");
            var a = new Favorite("A", "http://a.example/");
            var b = new Favorite("B", "http://b.example/");
            folder.AddChild(a);
            folder.AddChild(b);
            var source = new FavoritesSource("IE");
            source.AddFavorites(new System.Collections.Generic.List<Favorite> { folder });

            a.IsSelected = true;
            Assert.Null(folder.IsSelected);
            Assert.Null(source.IsSelected);
            // The count includes selected favorites at every level. One leaf gives 1; two leaves
            // make the folder selected as well, giving 3.
            Assert.Equal(1, source.GetSelectedFavoritesCount());

            b.IsSelected = true;
            Assert.Equal(true, folder.IsSelected);
            Assert.Equal(true, source.IsSelected);
            Assert.Equal(3, source.GetSelectedFavoritesCount());

            // Clearing the source clears every favorite below it, down to the leaves.
            source.IsSelected = false;
            Assert.Equal(false, b.IsSelected);
            Assert.Equal(0, source.GetSelectedFavoritesCount());

            // Selection given by id is set plainly and then evaluated upwards.
            a.SetIsSelectedPlain(true);
            // SetIsSelectedPlain leaves the parents untouched, so the folder still reads false
            // until EvalSelectionUp recomputes it to partly selected.
            Assert.Equal(false, folder.IsSelected);
            a.EvalSelectionUp();
            Assert.Null(folder.IsSelected);
        }

        [Fact]
        public void LabelTreeMovesChildrenAndFindsThemAtAnyDepth()
        {
            var root = new Label(Guid.NewGuid(), "root");
            var work = new Label(Guid.NewGuid(), "work");
            var deep = new Label(Guid.NewGuid(), "deep");
            root.AddChild(work);
            work.AddChild(deep);
            // FindChildren searches descendants at any depth, but it never returns the label it is
            // called on.
            Assert.Same(deep, root.FindChildren(deep.Id));
            Assert.Null(root.FindChildren(root.Id));

            // Adding a label that already has a parent moves it. It leaves work's list, its Parent
            // becomes root, and it is appended after work.
            root.AddChild(deep);
            Assert.Empty(work.Children);
            Assert.Same(root, deep.Parent);
            Assert.Equal(new[] { work, deep }, root.Children);
            // The emptied list is the shared empty one again, which must stay empty.
            Assert.Empty(new Label(Guid.NewGuid(), "other").Children);
        }
    }
}
