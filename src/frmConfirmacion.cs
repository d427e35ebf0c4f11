using System;
using System.Windows.Forms;

namespace Alpha.DJAIFIX
{
    public partial class frmConfirmacion : Form
    {
        /// <summary>
        /// false deletes all of the dispatch's DJAI and SIMI rows, true only their descriptions.
        /// </summary>
        public Boolean _TipoBorrado;

        private string despacho;

        public frmConfirmacion(string cant, string despacho)
        {
            InitializeComponent();
            this.despacho = despacho;
            this.lblDespacho.Text = despacho;
            this.lblCantidad.Text = "Items afectados: " + cant;
        }

        private void btnAceptar_Click(object sender, EventArgs e)
        {
            try
            {
                if (_TipoBorrado)
                {
                    Sistema.getInstancia.EliminarDespachoSoloDescripcion(despacho);
                }
                else
                {
                    Sistema.getInstancia.EliminarDespacho(despacho);
                }
                Log.getLog().Info("despacho optimizado: " + despacho);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                Log.getLog().Error(ex.ToString());
            }
            Close();
        }

        private void btnCancelar_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
