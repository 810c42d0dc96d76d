/*
 * Unit tests for the tridiagonal solver UkladTrojprzekatniowy.rozw3p and for the PDE_Int program
 * as a whole. Two tests call the solver directly. They check a known 3x3 solution, the return code
 * for a zero right-hand side and the exception for a zero pivot. The third test runs the built
 * program in a fresh temporary directory. It parses the tab-separated standard output and the
 * Psi0.dat and Psi9000.dat files the program writes there, then checks counts, grid ends and
 * values that should stay near 1.
 */
using Microsoft.VisualStudio.TestTools.UnitTesting;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Numerics;
using PDE;

namespace Testowanie_3p
{
    [TestClass]
    public class UnitTest1
    {
        const double epsilon = 1e-5;

        [TestMethod]
        public void TestMetody3p() {
            Complex[] a, b, c, d, e;
            int wynik;

            a= new Complex[] { 2, 3, 0 };
            b= new Complex[] { 1, 2, 2 };
            c= new Complex[] { 0, 1, 2 };
            d = new Complex[] { 1, 2, 1 };
            e = new Complex[d.Length];
            // Row i reads c[i]*e[i-1] + b[i]*e[i] + a[i]*e[i+1] = d[i], so c[0] and a[2] are
            // unused zeros; for example, row 1 gives 2/3 + 2*(1/6) + 3*(1/3) = 2, matching the
            // expected e.
            wynik = UkladTrojprzekatniowy.rozw3p(3, a, b, c, d, e);

            Assert.AreEqual(0, wynik);

            Assert.AreEqual(2.0/3, e[0].Real, epsilon);
            Assert.AreEqual(1.0/6, e[1].Real, epsilon);
            Assert.AreEqual(1.0/3, e[2].Real, epsilon); 
            Assert.AreEqual(0, e[0].Imaginary, epsilon);
            Assert.AreEqual(0, e[1].Imaginary, epsilon);
            Assert.AreEqual(0, e[2].Imaginary, epsilon);

        }

        [TestMethod]
        public void TestBlednychDanych3p() {
            Complex[] a, b, c, d, e;

            // A zero right-hand side only warns and returns 1.
            a = new Complex[] { 2, 3, 0 };
            b = new Complex[] { 1, 2, 2 };
            c = new Complex[] { 0, 1, 2 };
            d = new Complex[3];
            e = new Complex[3];
            Assert.AreEqual(1, UkladTrojprzekatniowy.rozw3p(3, a, b, c, d, e));

            // The pivot at k = 1 is A[1]*(-C[2]/B[2]) + B[1] = 0.
            a = new Complex[] { 1, 1, 0 };
            b = new Complex[] { 1, 1, 1 };
            c = new Complex[] { 0, 1, 1 };
            d = new Complex[] { 1, 2, 1 };
            Exception wyjatek = Assert.ThrowsExactly<Exception>(() => UkladTrojprzekatniowy.rozw3p(3, a, b, c, d, e));
            Assert.AreEqual("Uklad sprzeczny", wyjatek.Message);
        }

        static double[] kolumny(string linia) {
            // Splits a line on tabs and parses each field with the invariant culture, so a '.'
            // decimal point is read the same way on any machine locale.
            return Array.ConvertAll(linia.Split('\t'), s => double.Parse(s, CultureInfo.InvariantCulture));
        }

        [TestMethod]
        public void TestProgramu() {
            string katalog = Directory.CreateTempSubdirectory().FullName;
            var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "PDE_Int.dll")) {
                WorkingDirectory = katalog, RedirectStandardOutput = true };
            using Process proces = Process.Start(start)!;
            string[] linie = proces.StandardOutput.ReadToEnd().Split('\n', StringSplitOptions.RemoveEmptyEntries);
            // Output is read to the end before waiting, so the child never blocks on a full pipe
            // while the test waits for it to exit.
            proces.WaitForExit();

            Assert.AreEqual(0, proces.ExitCode);
            Assert.AreEqual(10000, linie.Length);
            double[] pierwsza = kolumny(linie[0]);
            Assert.AreEqual(0, pierwsza[0]);
            Assert.AreEqual(0, pierwsza[1]);
            Assert.AreEqual(1, pierwsza[2], 1e-6);
            Assert.AreEqual(1, kolumny(linie[9999])[2], 1e-6);
            // <x> follows -5*cos(sqrt(2)*t); t = 2.221 is close to pi/sqrt(2).
            Assert.AreEqual(-5, pierwsza[3], 1e-3);
            Assert.AreEqual(5, kolumny(linie[2221])[3], 0.05);

            foreach (string plik in new[] { "Psi0.dat", "Psi9000.dat" }) {
                string[] wiersze = File.ReadAllLines(Path.Combine(katalog, plik));
                Assert.AreEqual(1001, wiersze.Length);
                double suma = 0.0;
                foreach (string wiersz in wiersze) {
                    double[] w = kolumny(wiersz);
                    Assert.AreEqual(4, w.Length);
                    // Rectangle rule: 1001 points from -10 to 10 lie 0.02 apart, so this sums
                    // column 3 times the spacing, and the total should be 1.
                    suma += w[3] * 0.02;
                }
                Assert.AreEqual(-10, kolumny(wiersze[0])[0], 1e-9);
                Assert.AreEqual(10, kolumny(wiersze[1000])[0], 1e-9);
                Assert.AreEqual(1, suma, 1e-6);
            }
            Directory.Delete(katalog, true);
        }

    }
}
