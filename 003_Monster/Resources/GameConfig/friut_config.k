ID	pot	pot_start	rate1	rate2	par_x	par_a	par_z	par_y
1	1000	100	1	1	1	1	1	1
