/*
 * Steps a one-dimensional complex wavefunction through time on a fixed grid, starting from a
 * normalized Gaussian in the potential x². Each step after the first builds a tridiagonal system
 * from the current wf and solves it in place with rozw3p, so wf is overwritten with the new state.
 * Every step prints the index, time, total probability and mean position, and every 1000th step
 * also writes the whole wavefunction to a file.
 */
namespace PDE_Int {
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Numerics;
    using PDE;

    class Program {

        static readonly IFormatProvider formatProvider = CultureInfo.InvariantCulture;

        /// <summary>
        /// With xmin = -10 and dx = 0.02, index 1000 gives -10 + 1000*0.02 = 10, so the 1001 points
        /// end exactly at xmax.
        /// </summary>
        const int Nx = 1001;
        const double xmin = -10.0;
        const double xmax = 10.0;
        const double dx = 0.02;

        /// <summary>
        /// Compared against an int loop counter, so i runs 0..9999 and the last reported time is
        /// 9.999.
        /// </summary>
        const double Nt = 10000.0;
        const double dt = 0.001;

        
        const double h = 1.0;
        const double m = 1.0;

        /// <summary>
        /// Since 1/i = -i, this is 0.5i/h, which is 0.5i for h = 1.
        /// </summary>
        static readonly Complex S2 = -0.5 / (Complex.ImaginaryOne*h);

        static double x(int i){
            return xmin + i*dx;
        }

        static double t(int k){
            return k*dt;
        }

        static Complex gauss(double x){
            double xx = (x - (-5))/2.0;
            // Centered at x = -5; the imaginary exponent is multiplied by 0.0, so the packet
            // starts with no phase.
            return Complex.Exp( -xx*xx + Complex.ImaginaryOne*0.0*x );
        }

        static Complex V(double x){
            return x*x;
        }

        static Complex S0(double x){
            return V(x)/(Complex.ImaginaryOne*h);
        }

        static void zapiszPsi(Complex[] Psi, int k){
        List<string> lines = new List<string>();
        for (var i = 0; i < Nx; i++){
            var line = x(i).ToString(formatProvider) + "\t" + Psi[i].Real.ToString(formatProvider) + "\t" + Psi[i].Imaginary.ToString(formatProvider) + "\t"+ (Psi[i].Magnitude*Psi[i].Magnitude).ToString(formatProvider);
            lines.Add(line);
        }
        // Produces files such as Psi0.dat and Psi1000.dat, with columns x, real part, imaginary
        // part and |psi|².
        File.WriteAllLines("Psi" + k + ".dat", lines);
        }

        static void tdse(){
            Complex[] aa = new Complex[Nx];
            Complex[] bb = new Complex[Nx];
            Complex[] cc = new Complex[Nx];
            Complex[] ff = new Complex[Nx];
            Complex[] wf = new Complex[Nx];

            double norm = 0.0;

            for(var i = 0; i < Nx; i++)
            {
                wf[i] = gauss(x(i));
                norm += wf[i].Magnitude*wf[i].Magnitude;
            }



            // Scaling by the square root of this Riemann sum makes the sum of |wf|²·dx equal 1.
            norm *= dx;
            norm = Math.Sqrt(norm);

            for (var i = 0; i < Nx; i++)
            {
                wf[i] /= norm;
            }

            for (var i = 0; i < Nt; i++){

                // Step 0 skips the solve, so the normalized initial state is reported first.
                if (i > 0)
                {
                    for(var k = 0; k < Nx; k++)
                    {
                        aa[k] = -S2/dx;
                        bb[k] = 2*dx/dt + 2*S2/dx - dx*S0(x(k));
                        cc[k] = -S2/dx;
                        // The right side applies the opposite-signed operator to the current wf,
                        // so each step mixes old and new states.
                        ff[k] = wf[k]*(2*dx/dt - 2*S2/dx + dx*S0(x(k)));
                        if(k<Nx-1)
                         ff[k] += wf[k+1]*S2/dx;
                        if(k>0)
                         ff[k] += wf[k-1]*S2/dx;
                    }

                    // Together with cc[0] this zeroes the couplings outside the grid, so psi is
                    // held at zero beyond both edges.
                    aa[Nx-1] = 0;
                    cc[0] = 0;

                    // rozw3p throws when a pivot is zero; the run then stops with exit code 1.
                    try {
                        UkladTrojprzekatniowy.rozw3p(Nx, aa, bb, cc, ff, wf);
                    } catch (Exception e) {
                        Console.Error.WriteLine("*** Blad ****\t" + e.Message);
                        Environment.Exit(1);
                    }
                }


            double norm2 = 0.0;
            double normx = 0.0;
            for (int k = 0; k < Nx; k++)
            {
                double p = wf[k].Magnitude*wf[k].Magnitude;
                norm2 += p;
                normx += x(k)*p;
            }

            norm2 *= dx;
            normx *= dx;

            Console.WriteLine(i + "\t" + t(i).ToString(formatProvider) + "\t" + norm2.ToString(formatProvider) + "\t" + normx.ToString(formatProvider));
            if (i % 1000 == 0)
             zapiszPsi(wf, i);
            }
        }



        static void Main(string[] args) {
            tdse();
        }
    }
}
