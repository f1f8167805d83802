/*
 * Checks HtmlFormat's cleaning for both its general form and its per-target form (DidEnum), its
 * splitting of HTML into sections by heading and its trimming of style lists. It also checks
 * TokenInfo's display properties, the clamping and colour-mixing helpers in XmlPad.Globals, and
 * RyMemoryShare reading a named memory-mapped region. All but the last test work on in-memory
 * values; that one creates and releases its own mapping.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO.MemoryMappedFiles;
using System.Threading;
using galleDex;
using quadaDex;
using quadaDex.API;
using XmlPad;
using Xunit;
using static DyAPI.API.DidAPI;

namespace Tests
{
    /// <summary>
    /// HtmlFormat, the AI token model, XmlPad.Globals and the shared-memory handle ProcessMsg reads.
    /// </summary>
    public class HtmlTests
    {
        [Theory]
        // img whitelist, data-src only fills a missing src, p attributes and wrappers (div, span) dropped
        [InlineData(true, "<div class=\"w\"><p style=\"x\" class=\"c\">Hi <span>there</span></p><img class=\"i\" data-src=\"a.png\" alt=\"A\" title=\"T\" width=\"10\" style=\"s\" onclick=\"x\"><img src=\"b.png\" data-src=\"c.png\"></div>",
            "<p>Hi there</p><img title=\"T\" width=\"10\" src=\"a.png\"><img src=\"b.png\">")]
        // delAlt false keeps alt; style goes from img, h4 and th only
        [InlineData(false, "<p><img alt=\"A\" src=\"b.png\" style=\"s\"></p><h4 style=\"c\" class=\"k\">H</h4><table><tr><th style=\"x\">t</th><td style=\"y\">d</td></tr></table>",
            "<p><img alt=\"A\" src=\"b.png\"></p><h4>H</h4><table><tr><th>t</th><td style=\"y\">d</td></tr></table>")]
        // links: a listed host or a site-relative address is kept, another host unwrapped; empty links need a listed host
        [InlineData(true, "<p><a class=\"k\" href=\"https://games-a.example/x\">kept</a> <a href=\"https://other.example/y\">dropped</a><a href=\"/local\"><b>rel</b></a><a href=\"https://downloads-a.example/z\"></a><a href=\"/e\"></a></p><!-- c -->",
            "<p><a href=\"https://games-a.example/x\">kept</a> dropped<a href=\"/local\">rel</a><a href=\"https://downloads-a.example/z\"></a></p>")]
        public void FormatHtml_Cleans(bool delAlt, string html, string expected)
        {
            // delAlt chooses whether img loses its alt attribute; the other rules apply either
            // way.
            Assert.Equal(expected, HtmlFormat.FormatHtml(html, delAlt));
        }

        [Theory]
        // a styled heading takes the target's level; an unstyled one stays
        [InlineData(DidEnum.dzdso, "<h4 style=\"color:red\">A</h4><h3 style=\"x:y\">B</h3><h4>C</h4>", "<h3>A</h3><h3>B</h3><h4>C</h4>")]
        [InlineData(DidEnum.Ry3h3, "<h3 style=\"x:y\">B</h3><h3>C</h3>", "<h4>B</h4><h3>C</h3>")]
        // styled div -> p; class, lang, dir, data-click dropped
        [InlineData(DidEnum.Ry3h3, "<div style=\"margin:0\" class=\"c\" lang=\"en\" dir=\"ltr\" data-click=\"1\">D</div><div id=\"k\">E</div>", "<p>D</p><div id=\"k\">E</div>")]
        // listed properties and default values dropped, others (a url value too) kept; an emptied style goes
        [InlineData(DidEnum.Ry3h3, "<span style=\"color: rgb(0, 0, 0); text-align: center; font-size: 12px; text-indent: 0px; background: url(http://x/y.png)\">S</span><span style=\"height:auto;text-align:left\">T</span><span style=\"font-family: &quot;Arial&quot;; width: 5px\">U</span>",
            "<span style=\"text-align: center; background: url(http://x/y.png);\">S</span><span>T</span><span style=\"width: 5px;\">U</span>")]
        [InlineData(DidEnum.NewSite, "<html><head><title>t</title></head><body><p class=\"a\">X</p></body></html>", "<p>X</p>")]
        [InlineData(DidEnum.NewSite, "", "")]
        [InlineData(DidEnum.NewSite, null, "")]
        public void FormatHtml2_TargetsPlatform(DidEnum did, string html, string expected)
        {
            // Empty and null input both give the empty string, and a full document is reduced to
            // its body content.
            Assert.Equal(expected, HtmlFormat.FormatHtml2(did, html));
        }

        [Fact]
        public void GetSection_SplitsByHeading()
        {
            // Text before the first heading goes under 总览; headings are trimmed, so " One "
            // replaces the earlier One section, and the last heading takes the rest of the text.
            var s = HtmlFormat.GetSection("intro<p>a</p><h3>One</h3><p>b</p><h3>Two</h3>c<br><h3> One </h3><p>d</p><h3>Three</h3>e", "//h3");
            Assert.Equal(new Dictionary<string, string> { ["总览"] = "intro\r\n<p>a</p>", ["One"] = "\r\n<p>d</p>", ["Two"] = "c\r\n", ["Three"] = "e" }, s);
            // a heading nested in a wrapper: the walk goes on inside it
            s = HtmlFormat.GetSection("<div>x<h3>A</h3>y<h3>B</h3></div>", "//h3");
            // No intro text lies outside the wrapper, so 总览 holds only what precedes A inside it,
            // and B, last with nothing after it, is empty.
            Assert.Equal(new Dictionary<string, string> { ["总览"] = "x", ["A"] = "y", ["B"] = "" }, s);
        }

        [Fact]
        public void DelSection_DropsNamesAndValues()
        {
            Assert.Equal("a:1;c;", HtmlFormat.DelSection("a:1; b:2;c;url:http://x", ";b;url;"));
            var defaults = new Dictionary<string, string> { ["color"] = "|red|" };
            // With a dictionary, a piece goes only if its value is listed between pipes for its
            // name: color red is dropped, color blue kept.
            Assert.Equal("color:blue; x;", HtmlFormat.DelSection("color: red; color:blue; x", defaults));
        }

        [Fact]
        public void TokenInfo_Texts()
        {
            // Known codes map to display names, an unknown code passes through as is, and null
            // stays null.
            Assert.Equal(new[] { "web油猴", "聚合角色", "gpt", null },
                Array.ConvertAll(new[] { "web_yh", "multi", "gpt", null }, t => new TokenInfo { AIType = t }.AITypeStr));
            var old = Thread.CurrentThread.CurrentCulture;
            // Culture is per thread, so it is set to invariant for the English day name and
            // restored in finally for later tests on the same thread.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var t = new TokenInfo { Name = "k", AddTime = new DateTime(2024, 3, 5, 14, 7, 9) };
                Assert.Equal("2024-03-05 Tuesday 14:07:09", t.AddTimeStr);
                // EditTime is unset, so it is DateTime.MinValue, which falls on a Monday.
                Assert.Equal("0001-01-01 Monday 00:00:00", t.EditTimeStr);
                Assert.Equal("k", t.ToString());
                // ToString returns Name, which is null on a new instance.
                Assert.Null(new TokenInfo().ToString());
            }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Theory]
        [InlineData(12, 10, false)]
        [InlineData(-3, 0, false)]
        [InlineData(0, 0, true)]
        [InlineData(10, 10, true)]
        [InlineData(5, 5, true)]
        public void Globals_Ranges(int x, int clamped, bool inside)
        {
            // InRange clamps into 0..10, and IsInRange treats both ends as inside.
            Assert.Equal(clamped, Globals.InRange(x, 0, 10));
            Assert.Equal(inside, Globals.IsInRange(x, 0, 10));
        }

        [Fact]
        public void Globals_HalfMix()
        {
            // Each channel is the integer mean: (255+0)/2 = 127 for A, R and G, and (10+11)/2 = 10
            // for B.
            var c = Globals.HalfMix(Color.FromArgb(255, 255, 0, 10), Color.FromArgb(0, 0, 255, 11));
            Assert.Equal(new[] { 127, 127, 127, 10 }, new int[] { c.A, c.R, c.G, c.B });
        }

        [Fact]
        public void RyMemoryShare_ReadsPublishedHandle()
        {
            // A unique name so no other mapping can answer.
            string name = "HtmlTests_" + Guid.NewGuid().ToString("N");
            // With no mapping of that name the typed read gives null, and the overload with a
            // default returns that default.
            Assert.Null(RyMemoryShare.ReadFromMemory(1024, typeof(Int64), name));
            Assert.Equal(-7, RyMemoryShare.ReadFromMemory(name, -7));
            // no published handle: ProcessMsg sends nothing
            ProcessMsg.SendMsg(name, 0, "x");
            ProcessMsg.SendMsg("", 0, "x");
            using (var map = MemoryMappedFile.CreateNew(name, 1024))
            {
                // Writes the Int64 at offset 0, where both read overloads expect the value.
                using (var w = map.CreateViewAccessor()) w.Write(0, 987654321012L);
                Assert.Equal(987654321012L, RyMemoryShare.ReadFromMemory(1024, typeof(Int64), name));
                Assert.Equal(987654321012L, RyMemoryShare.ReadFromMemory(name, 0));
            }
            // Once the only handle is disposed, the name no longer opens and the read gives null
            // again.
            Assert.Null(RyMemoryShare.ReadFromMemory(1024, typeof(Int64), name));
        }
    }
}
