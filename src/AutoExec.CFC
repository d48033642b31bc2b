@Echo Off
Rem  AutoExec.CFC runs at every start and on INIT
Echo On
