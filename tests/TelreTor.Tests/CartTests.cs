/*
 * Runs the cart services against real WAV files in the client folder. IsolateAudioService cuts one
 * segment between its marks. CartServices merges ticked items and saves or quick-saves items, and
 * the tests check the error codes, file names and durations that come back. MakeWav writes a ramp
 * of sample values, so the first sample of a cut shows the offset it was taken from, and
 * Milliseconds reads back the length of any output file. The merge test registers on the default
 * Messenger and unregisters in finally, so its handler does not reach other tests.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using NAudio.Wave;
using TelreTor.Messages.Cart;
using TelreTor.Models;
using TelreTor.Services.AudioManipulationServices;
using TelreTor.Services.Cart;
using Xunit;
using static TelreTor.Common.EW_Error;

namespace TelreTor.Tests
{
    public class CartTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test and calls Dispose after it, so every test
        /// starts with an empty client folder and the earlier contents are put back afterwards.
        /// </summary>
        readonly ClientFolderFixture folder = new ClientFolderFixture();
        public void Dispose() { folder.Dispose(); }

        /// <summary>
        /// Writes 3 s of mono 16-bit audio, 8 kHz unless told, whose n-th sample holds n.
        /// </summary>
        static string MakeWav(int rate = 8000)
        {
            // Every call writes the same path, so a later MakeWav overwrites the earlier file;
            // each cut is read before the next source is written.
            string path = Path.Combine(ClientFolderFixture.Folder, "in.wav");
            // The cast to short wraps past 32767: at 44.1 kHz, 3 s is 132300 samples, so later
            // values wrap. The offsets the tests check (4000 and 22050) lie below 32768, so they
            // read back as their own index.
            short[] samples = Enumerable.Range(0, 3 * rate).Select(n => (short)n).ToArray();
            // Mono 16-bit data uses 2 bytes per sample, so 8 kHz gives 16000 bytes per second,
            // which is 16 bytes per millisecond.
            using (var writer = new WaveFileWriter(path, new WaveFormat(rate, 16, 1)))
                writer.WriteSamples(samples, 0, samples.Length);
            return path;
        }

        /// <summary>
        /// The marks are elapsed milliseconds into the file, as the durations asserted below show.
        /// </summary>
        static CartItemSegmentInfo Segment(string path, double markIn, double markOut)
        {
            return new CartItemSegmentInfo { ItemLocation = path, ElapsedTimeValue_MarkIn = markIn, ElapsedTimeValue_MarkOut = markOut };
        }

        static double Milliseconds(string path)
        {
            // TotalTime is the data length divided by the byte rate, so it measures exactly what
            // was written.
            using (var reader = new WaveFileReader(path)) return reader.TotalTime.TotalMilliseconds;
        }

        [Fact]
        public void IsolateAudioCutsBetweenMarks()
        {
            // Worked case: a mark in of 500 ms at 8 kHz is sample 4000, and the length is 1750 −
            // 500 = 1250 ms.
            string cut = new IsolateAudioService().IsolateAudio(Segment(MakeWav(), 500, 1750));
            using (var reader = new WaveFileReader(cut))
            {
                Assert.Equal(1250, reader.TotalTime.TotalMilliseconds);
                byte[] first = new byte[2];
                reader.Read(first, 0, 2);
                // Reads the first little-endian 16-bit sample of the cut; its value is its index
                // in the source ramp.
                Assert.Equal(4000, BitConverter.ToInt16(first, 0));
            }

            // At 44.1 kHz a millisecond holds 88.2 bytes: mark in 500 ms starts at sample 22050.
            cut = new IsolateAudioService().IsolateAudio(Segment(MakeWav(44100), 500, 1500));
            using (var reader = new WaveFileReader(cut))
            {
                Assert.Equal(1000, reader.TotalTime.TotalMilliseconds);
                byte[] first = new byte[2];
                reader.Read(first, 0, 2);
                Assert.Equal(22050, BitConverter.ToInt16(first, 0));
            }
        }

        [Fact]
        public void CreateMergedSegmentInfoMergesTickedItems()
        {
            CartItem a = new CartItem { CartItemSegmentInfo = { Segment("a.wav", 0, 1) } };
            CartItem b = new CartItem { CartItemSegmentInfo = { Segment("b.wav", 0, 1) } };
            CartItem c = new CartItem { CartItemSegmentInfo = { Segment("c.wav", 0, 1) } };
            // Only a and c are ticked, and b stays out of the merge.
            a.SelectedToMerge = c.SelectedToMerge = true;
            ObservableCollection<CartItem> sent = null;
            // The handler ignores messages with null CartItems and keeps the last non-null
            // collection.
            Messenger.Default.Register<CartItemsChangedMessage>(this, m => { if (m.CartItems != null) sent = m.CartItems; });
            try
            {
                var result = new CartServices().CreateMergedSegmentInfo(new ObservableCollection<CartItem> { a, b, c }, "Mix", true);

                // The returned collection is the same instance the service broadcasts.
                Assert.Same(result, sent);
                Assert.Equal(2, result.Count);
                // The unticked item stays in front, and the merged item is appended after it.
                Assert.Same(b, result[0]);
                CartItem merged = result[1];
                // The save name is the display name with ".wav" added, and the merged item comes
                // back unticked.
                Assert.Equal(new[] { "Mix", "Mix.wav" }, new[] { merged.ItemDisplayName, merged.ItemSaveName });
                Assert.False(merged.SelectedToMerge);
                // The merged item takes the ticked items' segments in their cart order.
                Assert.Equal(new[] { "a.wav", "c.wav" }, merged.CartItemSegmentInfo.Select(s => s.ItemLocation));
                // The source item's own segment list is not extended by the merge.
                Assert.Single(a.CartItemSegmentInfo);
            }
            finally
            {
                // Unregister(this) removes every registration this test instance made.
                Messenger.Default.Unregister(this);
            }
        }

        [Fact]
        public void SaveItemsInCartTrimsOrMergesAndStopsAtFirstError()
        {
            string wav = MakeWav();
            // Worked case: marks 1250–2250 give a 1000 ms file. Its name is the save name plus "
            // From " and the mark in as hours_minutes_seconds_milliseconds, so 1250 ms becomes
            // 00_00_01_250.
            var single = new CartItem { ItemSaveName = "News.wav", CartItemSegmentInfo = { Segment(wav, 1250, 2250) } };
            // Two segments merge into one file under the unchanged save name: 500 + 1000 = 1500
            // ms.
            var several = new CartItem { ItemSaveName = "Mix.wav", CartItemSegmentInfo = { Segment(wav, 0, 500), Segment(wav, 1000, 2000) } };
            var cart = new ObservableCollection<CartItem> { single, several };
            string location = Path.Combine(ClientFolderFixture.Folder, "Out");
            var cartServices = new CartServices();

            // A null cart is checked before the location, and an empty location is refused before
            // anything is written.
            Assert.Equal(Error.No_Items_In_Cart, cartServices.SaveItemsInCart(null, location, "Cart"));
            Assert.Equal(Error.No_Cart_Location, cartServices.SaveItemsInCart(cart, "", "Cart"));
            Assert.Equal(Error.NoError, cartServices.SaveItemsInCart(cart, location, "Cart"));

            Assert.Equal(1000, Milliseconds(Path.Combine(location, "Cart", "News From 00_00_01_250.wav")));
            // A successful save records the written file's path on the item.
            Assert.True(File.Exists(single.ItemSaveBinCompletePath));
            string mix = Path.Combine(location, "Cart", "Mix.wav");
            Assert.Equal(1500, Milliseconds(mix));

            // The first item's file now exists: the save stops there and the second is not written.
            File.Delete(mix);
            Assert.Equal(Error.IO_TargetFileAlreadyExists, cartServices.SaveItemsInCart(cart, location, "Cart"));
            Assert.False(File.Exists(mix));
        }

        [Fact]
        public void QuickSaveCartItemSavesFirstSegmentAs()
        {
            // Marks 500–1000 should give a 500 ms file.
            var item = new CartItem { CartItemSegmentInfo = { Segment(MakeWav(), 500, 1000) } };
            string saveAs = Path.Combine(ClientFolderFixture.Folder, "Quick", "Quick.wav");
            var cartServices = new CartServices();

            Assert.Equal(Error.No_Items_In_Cart, cartServices.QuickSaveCartItem(null, saveAs));
            // saveAs is the same in all three calls, so these codes come from the item's own
            // fields: a fresh item fails on location, and an empty bin file name then fails on the
            // name until ItemSaveName is set.
            Assert.Equal(Error.No_Cart_Location, cartServices.QuickSaveCartItem(item, saveAs));
            item.ItemSaveBinFileName = "";
            Assert.Equal(Error.No_Cart_Name, cartServices.QuickSaveCartItem(item, saveAs));

            item.ItemSaveName = "News.wav";
            Assert.Equal(Error.NoError, cartServices.QuickSaveCartItem(item, saveAs));
            // After a quick save the item's save name becomes the file name of saveAs.
            Assert.Equal("Quick.wav", item.ItemSaveName);
            Assert.Equal(500, Milliseconds(saveAs));
            // An existing target is refused and not overwritten.
            Assert.Equal(Error.IO_TargetFileAlreadyExists, cartServices.QuickSaveCartItem(item, saveAs));
        }
    }
}
