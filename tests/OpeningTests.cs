/*
 * Two start-up checks: GameStartAnimationDirector's timed intro, stepped by simulated time, and
 * GameManager grouping an EvidenceContainer's evidence by link id. The director is built inactive
 * and enabled only after all its references and times are set, so its sequence starts with
 * everything in place.
 */
using System.Collections.Generic;
using Evidence;
using SO;
using UnityEngine;
using UnityEngine.UI;
using Utils;
using Xunit;

namespace Tests
{
    public class OpeningTests : SceneTest
    {
        [Fact]
        public void DirectorHidesIntroPanelAfterItsTimesThenSwapsCoversAtHalfFlip()
        {
            var intro = new GameObject("Intro");
            var inside = Add<RectTransform>(Inactive("Inside"));
            var outside = Add<RectTransform>(Inactive("Outside"));
            var folder = Add<RectTransform>(new GameObject("Folder"));
            var logo = Add<Image>(new GameObject("Logo"));
            logo.transform.localScale = Vector3.one;
            var director = Add<GameStartAnimationDirector>(Inactive("Director"),
                "EddiLogoFolder", logo, "EddiLogoShield", Add<Image>(new GameObject("Shield")), "EddiLogoText", Add<Image>(new GameObject("Text")),
                "BlackScreen", Add<Image>(Inactive("Black")), "WholeFolder", folder, "CoverOutsidePanel", outside, "CoverInsidePanel", inside,
                "IntroPanel", intro, "MaxLogoSizeFactor", 2f, "TargetPosition", new Vector3(0f, 50f, 0f),
                // logo 0.2 + stay 0.1 + black 0.1 + till move 0.1 + till open 0.1 = 0.6 s, then two flip halves of 0.3 s
                "LogoFadeInTime", 0.2f, "StayTime", 0.1f, "BlackScreenFadeOutTime", 0.1f, "WaitTillMoveTime", 0.1f, "MoveTime", 0.05f,
                "WaitTillOpenTime", 0.1f, "OpenTime", 0.3f);
            director.gameObject.SetActive(true);

            // At 0.45 s the intro panel still shows. By 0.8 s it is gone, because its part of the
            // timeline ends at 0.6 s.
            Run(0.45f);
            Assert.True(intro.activeSelf);
            Assert.True(outside.gameObject.activeSelf);
            // At 0.8 s the first flip half, which ends at 0.9 s, is still running. The logo is
            // hidden with its scale back at one, the folder has reached its target, and the inside
            // cover is still hidden.
            Run(0.35f);
            Assert.False(intro.activeSelf);
            Assert.False(logo.gameObject.activeSelf);
            Assert.Equal(Vector3.one, logo.transform.localScale);
            Assert.Equal(new Vector3(0f, 50f, 0f), folder.localPosition);
            Assert.False(inside.gameObject.activeSelf);
            // At 1.1 s the half flip has passed and the covers have swapped.
            Run(0.3f);
            Assert.True(inside.gameObject.activeSelf);
            Assert.False(outside.gameObject.activeSelf);
        }

        [Fact]
        public void GameManagerGroupsTheContainersEvidencesIntoLinksById()
        {
            var first = Asset<EvidenceData>("linkId", 3);
            var second = Asset<EvidenceData>("linkId", 3);
            var other = Asset<EvidenceData>("linkId", 5);
            var container = Asset<EvidenceContainer>("evidences", new List<EvidenceData> { first, other, second });
            // Before a GameManager exists the container has no links, and asking for one throws.
            Assert.Throws<KeyNotFoundException>(() => container.GetLinkById(3));

            Spawn<GameManager>("container", container);

            EvidenceLink link = container.GetLinkById(3);
            Assert.Equal(3, link.linkId);
            // A link keeps the container's order and skips other ids: id 3 holds first and second,
            // and other, listed between them, goes to id 5.
            Assert.Equal(new[] { first, second }, link.data);
            Assert.Equal(new[] { other }, container.GetLinkById(5).data);
        }
    }
}
